/*
 * Lets the user edit the member list in a grid: Load fills it from the database, and Save rebuilds
 * the whole list from the grid rows and writes it back. Cell indices 0 to 5 follow the column
 * order Number, Name, Password, Address, Group, Memo in both directions.
 */
using System;
using System.Windows.Forms;
using CyriNiaReportLib;

namespace CyriNiaReportConnect
{
    public partial class DlgMemberConf : Form
    {
        /// <summary>
        /// The same connection settings are used for loading and saving.
        /// </summary>
        private PostgresConf m_db_conf;

        public DlgMemberConf(PostgresConf db_conf)
        {
            InitializeComponent();

            this.m_db_conf = db_conf;
        }

        private void DlgMemberConf_Load(object sender, EventArgs e)
        {
            try
            {
                ListMemberConf members = new ListMemberConf();
                members.GetMembersFromDb(this.m_db_conf);

                // 番号順のメンバーをグリッドへ
                foreach (MemberConf mem in members.Members)
                {
                    this.dgvMembers.Rows.Add(mem.Number, mem.Name, mem.Password, mem.Address, mem.GroupIndex, mem.Memo);
                }
            }
            catch (MdrException mdrExp)
            {
                MessageBox.Show(String.Format(
                    "{0}:{1}", mdrExp.Num, mdrExp.Message),
                    "メンバー設定データのロード",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // A load failure closes the dialog, so it is not left open over a grid that was
                // never loaded.
                this.Close();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            ListMemberConf members = new ListMemberConf();
            // Rows includes the trailing input row, because adding rows is left allowed on this
            // grid.
            foreach (DataGridViewRow row in this.dgvMembers.Rows)
            {
                // 入力用の空行は除く
                if (row.IsNewRow)
                {
                    continue;
                }

                int number;
                int group_index;
                // An empty cell converts to an empty string and fails parsing; the first bad row
                // stops the whole save before anything is written, and its index is shown counted
                // from one, so Index 0 is reported as row 1.
                if (!int.TryParse(Convert.ToString(row.Cells[0].Value), out number)
                    || !int.TryParse(Convert.ToString(row.Cells[4].Value), out group_index))
                {
                    MessageBox.Show(String.Format(
                        "{0}行目の'番号'と'グループ'には整数を入力してください。", row.Index + 1),
                        Define.MboxCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    return;
                }

                members.AddMember(new MemberConf(
                    number,
                    Convert.ToString(row.Cells[1].Value),
                    Convert.ToString(row.Cells[2].Value),
                    Convert.ToString(row.Cells[3].Value),
                    group_index,
                    Convert.ToString(row.Cells[5].Value)));
            }

            // Held only around the database write; the finally block permits it again even when
            // SetMembersToDb throws, including exceptions other than MdrException, which are not
            // caught here.
            Program.ForbidKillByResidentProgram();

            try
            {
                members.SetMembersToDb(this.m_db_conf);
                // 保存できたときだけ閉じる (失敗したときは入力を残す)
                this.Close();
            }
            catch (MdrException mdrExp)
            {
                // The grid keeps its edits, so the user can correct them and save again.
                MessageBox.Show(String.Format(
                    "{0}:{1}", mdrExp.Num, mdrExp.Message),
                    "メンバー設定のDB登録",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                Program.PermitKillByResidentProgram();
            }
        }
    }
}
