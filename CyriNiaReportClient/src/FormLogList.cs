/*
 * Shows the given log table read-only in a full-window grid, with columns generated from the table
 * itself.
 */
using System.Data;
using System.Windows.Forms;

namespace CyriNiaReportClient
{
    /// <summary>
    /// 送信ログ一覧
    /// </summary>
    public partial class FormLogList : Form
    {
        public FormLogList(DataTable dtLog)
        {
            InitializeComponent();

            this.dataGridView_Log.DataSource = dtLog;
        }
    }
}
