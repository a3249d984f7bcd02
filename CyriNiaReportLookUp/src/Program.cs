/*
 * Opens the lookup window only after setup succeeds: the working directories, the saved database
 * settings, then the member and group lists read from the database. Each failure ends the program
 * before any form opens; settings and load failures show an error box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CyriNiaReportLib;

namespace CyriNiaReportLookUp
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (!SharedData.InitDirectoryPath())
            {
                return;
            }

            // DB の接続設定 (通信設定で保存されたもの)
            PostgresConf db_conf = new PostgresConf();
            if (db_conf.Read(SharedData.SavePath) != Define.Return.normal)
            {
                MessageBox.Show("DB の接続設定がありません。通信設定で設定してください。",
                    Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 社員とグループ
            ListMemberConf mem_conf_list = new ListMemberConf();
            List<GroupRecord> group_record_list;
            // Both loads share one catch, so a failure in either shows only the exception text.
            // The form receives the settings and both lists.
            try
            {
                mem_conf_list.GetMembersFromDb(db_conf);
                group_record_list = GroupRecord.GetGroupList(db_conf);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Application.Run(new SearchForm(db_conf, mem_conf_list, group_record_list));
        }
    }
}
