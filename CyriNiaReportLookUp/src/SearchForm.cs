/*
 * Collects search conditions and opens LookUpForm modally for each search. The subject history is
 * loaded into the subject combo on Load, and every non-empty subject searched is appended, saved
 * and reloaded into the combo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyriNiaReportLib;

namespace CyriNiaReportLookUp
{
    /// <summary>
    /// 検索条件 (帳票、社員、期間、件名) を選び、LookUpForm で一覧する
    /// </summary>
    public partial class SearchForm : Form
    {
        private PostgresConf m_db_conf;
        private ListMemberConf m_mem_conf_list;
        private List<GroupRecord> m_group_record_list;
        private History m_history = new History(History.HistoryTypes.LookUpSubject, false);

        public SearchForm(PostgresConf db_conf, ListMemberConf mem_conf_list, List<GroupRecord> group_record_list)
        {
            InitializeComponent();

            this.Text = Define.AppCaption;
            this.m_db_conf = db_conf;
            this.m_mem_conf_list = mem_conf_list;
            this.m_group_record_list = group_record_list;

            // 帳票の並びは Interrogating の rep_type_second (0:日報 1:月報 2:エラーログ)
            this.combReportType.SelectedIndex = 0;
            // 先頭は全員 (社員番号 -1)、以降は社員の並び
            this.combMember.Items.Add("全員");
            foreach (MemberConf mem in this.m_mem_conf_list.Members)
            {
                // For example, member 7 is listed as "007 : " followed by the name. Items follow
                // Members order, which btnSearch_Click relies on.
                this.combMember.Items.Add(string.Format("{0:D3} : {1}", mem.Number, mem.Name));
            }
            this.combMember.SelectedIndex = 0;
        }

        private void SearchForm_Load(object sender, EventArgs e)
        {
            this.m_history.Read();
            this.m_history.SetToCombo(ref this.combSubject);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            string subject = this.combSubject.Text.Trim();
            // 件名の履歴を更新
            if (subject != "")
            {
                this.m_history.AppendToHistory(subject);
                this.m_history.Write();
                // The combo is refilled from the updated history so the new subject appears in its
                // list.
                this.m_history.SetToCombo(ref this.combSubject);
            }

            int mem_id = -1;
            if (this.combMember.SelectedIndex > 0)
            {
                // The "全員" item shifts indexes by one, so SelectedIndex 2 maps to Members[1].
                mem_id = this.m_mem_conf_list.Members[this.combMember.SelectedIndex - 1].Number;
            }

            // The report combo index is passed as-is, so combo order must match Interrogating's
            // report type order. .Date drops the time of day from both pickers.
            Interrogating inquiry = new Interrogating(1, this.combReportType.SelectedIndex, mem_id,
                this.dtpStartDate.Value.Date, this.dtpEndDate.Value.Date, subject);
            // A form shown with ShowDialog is not disposed when it closes, so using disposes it
            // after the dialog returns.
            using (LookUpForm form = new LookUpForm(this.m_db_conf, inquiry, this.m_mem_conf_list, this.m_group_record_list))
            {
                form.ShowDialog(this);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
