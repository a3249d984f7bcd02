/*
 * Loads the company name and eight grid rows from the given settings into editable controls, and
 * builds a new settings object from them on request; the DataTable field is both the grid's source
 * and what CreateDispInfo reads.
 */
using System.Data;
using System.Windows.Forms;

using CyriNiaReportClient.Info;

namespace CyriNiaReportClient
{
    /// <summary>
    /// 表示設定(会社名とグリッドの8列)
    /// </summary>
    public partial class FormDispSetting : Form
    {
        private DataTable m_dtGrid = new DataTable("GRID");

        public FormDispSetting(DispSettingInfo info)
        {
            InitializeComponent();
            // Off so that only the three designer columns show, each bound through its
            // DataPropertyName to a table column.
            this.dataGridView_Grid.AutoGenerateColumns = false;

            this.textBox_CompanyName.Text = info.CompanyName;

            // WordSetting.xml の GRID と同じ列(すべて文字列)
            this.m_dtGrid.Columns.Add("Index");
            this.m_dtGrid.Columns.Add("Tag");
            this.m_dtGrid.Columns.Add("Name");
            foreach (GridTable gt in new GridTable[] { info.WorkName1, info.WorkName2, info.WorkName3, info.WorkName4,
                                                       info.WorkName5, info.WorkName6, info.WorkName7, info.WorkName8 })
            {
                // WordSetting.xml が無かったときは空の行
                if (gt == null)
                {
                    // Keeps eight rows in slot order even when an entry is missing; the cells of
                    // such a row start as DBNull.
                    this.m_dtGrid.Rows.Add();
                    continue;
                }
                this.m_dtGrid.Rows.Add(gt.Index.ToString(), gt.Tag, gt.Name);
            }
            this.dataGridView_Grid.DataSource = this.m_dtGrid;
        }

        /// <summary>
        /// 入力内容から表示設定情報を作成
        /// </summary>
        public DispSettingInfo CreateDispInfo()
        {
            // Commits an edit still open in a cell, so the last typed value reaches the table
            // before it is handed on.
            this.dataGridView_Grid.EndEdit();
            return new DispSettingInfo(this.textBox_CompanyName.Text, this.m_dtGrid);
        }
    }
}
