/*
 * Builds and sends daily-report mails from a grid of work rows. On start, InitData reads the
 * column layout from WordSetting.xml, the rows from Data.xml and the encrypted mail-client
 * settings, then restores the last user ID, password, title and BCC. button_ADD turns the ticked
 * rows into a text block and appends it to the mail body, and button_Send asks for confirmation
 * and passes title, body and BCC to SendMail. The grid is the shared state:
 * CreateDataTableToDataGridView takes a snapshot of it both for building blocks and for saving on
 * close. Designer columns UseFlg, W and M sit at indexes 0-2, and the configured work columns
 * follow from index 3.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.IO;
using System.Reflection;
using System.Xml;

using CyriNiaReportClient.Common;
using CyriNiaReportClient.Info;

namespace CyriNiaReportClient
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Relative paths, so they resolve against the process's current working directory rather
        /// than the executable's folder.
        /// </summary>
        private readonly string DATA_PATH = Path.Combine("Data", "Data.xml");
        private readonly string DATA_LOG_PATH = Path.Combine("Data", "SendLog.xml");
        private readonly string CONFIG_FILE_PATH = Path.Combine("Config", "WordSetting.xml");
        private readonly string CONFIG_CLIENT_SETTING_PATH = Path.Combine("Config", "ClientSetting.xml");

        private DataTable m_dtData = new DataTable();
        DataTable m_dtSendLog = null;

        private Common.SendMail m_SendMail = new SendMail();
        /// <summary>
        /// Replaced by the decrypted settings at start and by the client-setting dialog, then
        /// encrypted back to disk when the form closes.
        /// </summary>
        private MailClientInfo m_MailClientInfo = new MailClientInfo();
        /// <summary>
        /// Holds the company name and the eight work-column definitions. If WordSetting.xml is
        /// absent, the default instance stays in use.
        /// </summary>
        protected DispSettingInfo m_DispSettingInfo = new DispSettingInfo();

        /// <summary>
        /// Returns true when the value is null or its text is empty.
        /// </summary>
        protected Predicate<Object> NullCheck = null;

        public FormMain()
        {
            InitializeComponent();
            // With auto-generation off, binding a DataTable adds no columns. Only the designer
            // columns and those created from configuration bind, through their DataPropertyName.
            this.dataGridView_Data.AutoGenerateColumns = false;
            this.NullCheck = (data) => String.IsNullOrEmpty((data == null ? "" : data.ToString()));

            try
            {
                // InitData catches its own load failures section by section, so this catch only
                // sees errors that escape those sections.
                this.InitData();
            }
            catch (Exception ex)
            {
                MessageBox.Show("設定の読み込みに失敗しました。\r\n" + ex.Message.ToString());
            }
            // Mono の DataGridView は列幅の自動調整中に列を追加できないため、列を作った後で設定する
            this.dataGridView_Data.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            Console.WriteLine(String.IsNullOrEmpty(DBNull.Value.ToString()));

            // The line breaks stack the characters vertically inside the tall, narrow button.
            this.button_ADD.Text = "⇒\n\n変\n換";
        }


        /// <summary>
        /// The display configuration must load first, because CreateDataGridView has to create the
        /// columns before Data.xml is bound, or the bound values would have no column to show in.
        /// </summary>
        private void InitData()
        {
            try
            {
                DataSet ds = new DataSet();
                if (File.Exists(this.CONFIG_FILE_PATH))
                {
                    ds.ReadXml(this.CONFIG_FILE_PATH);
                    // Needs a COMPANY table with at least one row. If it is missing, the exception
                    // is caught below and the grid keeps only its designer columns.
                    m_DispSettingInfo = new DispSettingInfo(ds.Tables["COMPANY"].Rows[0].Field<string>("Name"), ds.Tables["GRID"]);
                    this.CreateDataGridView(ds.Tables["GRID"]);
                    
                }

                FileVersionInfo version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                // Minor and build parts are joined with no dot between them, so version 1.0.5
                // gives "Ver1.05".
                this.Text = "メールdeレポート　日報送信　Ver" + version.FileMajorPart + "." + version.FileMinorPart + version.FileBuildPart + "　" + m_DispSettingInfo.CompanyName;    // 会社名
            }
            catch (Exception ex)
            {
                MessageBox.Show("表示情報読み込みエラー" + ex.Message.ToString());
            }


            try
            {
                DataSet ds = new DataSet();
                if (File.Exists(DATA_PATH))
                {
                    // Mono のチェックボックスセルは bool の値しか扱えないため、UseFlg ("1"/"0") を bool で読む
                    ds.Tables.Add("Data").Columns.Add("UseFlg", typeof(bool));
                    // The table is pre-created as "Data", the name CreateDataTableToDataGridView
                    // gives the saved table, so ReadXml fills it instead of inferring a fresh one.
                    // The remaining columns are inferred as strings.
                    ds.ReadXml(DATA_PATH, XmlReadMode.InferSchema);
                    this.dataGridView_Data.DataSource = ds.Tables[0];
                }
                else
                {
                    // With no file, the source is an empty table without columns. The loop below
                    // still adds blank rows to it.
                    this.dataGridView_Data.DataSource = new DataTable();
                }


                // Pads the grid to at least eight rows. The grid's Rows.Count also counts the
                // new-row placeholder, and a file with more rows is left as it is.
                while (this.dataGridView_Data.Rows.Count < 8)
                {
                    ((DataTable)this.dataGridView_Data.DataSource).Rows.Add();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("表示データ読み込みエラー" + ex.Message.ToString());
            }
            try
            {
                DataSet ds = new DataSet();
                if (File.Exists(this.CONFIG_CLIENT_SETTING_PATH))
                {
                    // The same passphrase must be used by Encrypt in FormMain_FormClosing, or the
                    // next start cannot read the file.
                    ds = XmlControl.Decrypt(this.CONFIG_CLIENT_SETTING_PATH, "test");
                    m_MailClientInfo = new MailClientInfo(ds.Tables[0]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("メール情報取得エラー" + ex.Message.ToString());
            }

            // Upgrade
            if (!Properties.Settings.Default.IsUpgrated)
            {
                // Upgrade copies user settings from the previous application version once. The
                // flag set here is only persisted when Save runs in FormMain_FormClosing.
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.IsUpgrated = true;
            }

            // Restores the values FormMain_FormClosing stored on the last exit.
            this.textbox_UserID.Text    = Properties.Settings.Default.UserID;
            this.textbox_UserPass.Text  = Properties.Settings.Default.UserPass;
            this.textbox_Titledata.Text = Properties.Settings.Default.Title;
            this.textbox_BCC.Text       = Properties.Settings.Default.BCC;

            // 送信リクエスト選択コンボボックス
            this.comboBox_Type.Items.Add(new ComboBoxItemEType(0, "新規登録", ""));
            // The third argument is the Value that button_ADD appends to the X header line. "新規登録"
            // has an empty Value, so it adds no suffix.
            this.comboBox_Type.Items.Add(new ComboBoxItemEType(1, "日報削除", "DEL"));
            this.comboBox_Type.Items.Add(new ComboBoxItemEType(2, "日報更新", "UPD"));
            // Selecting an item here means SelectedItem is not null when button_ADD casts it.
            this.comboBox_Type.SelectedIndex = 0;

            // 送信サービスタイプ選択コンボボックス
            this.comboBox_SendType.Items.Add(new ComboBoxItemEType(0, "日報登録", "R001"));
            // These Values (R001-R003) become the first token of each block button_ADD builds.
            // button_Send later reads the three digits after 'R' back to describe the request.
            this.comboBox_SendType.Items.Add(new ComboBoxItemEType(1, "日報読出し", "R002"));
            this.comboBox_SendType.Items.Add(new ComboBoxItemEType(2, "月報読出し", "R003"));
            this.comboBox_SendType.SelectedIndex = 0;
        }

        private void CreateDataGridView(DataTable dtConfig)
        {
            // Index is sorted as a string, so single-digit indexes order as expected, but "10"
            // would sort before "2".
            foreach (DataRow dr in dtConfig.AsEnumerable().OrderBy(r => r.Field<String>("Index")))
            {
                DataGridViewTextBoxColumn colw = new DataGridViewTextBoxColumn();
                // Name and DataPropertyName both take the tag. Data.xml columns bind by tag, and
                // the saved snapshot and the converted text use the tag as the column name.
                colw.Name = dr.Field<String>("Tag");
                colw.HeaderText = dr.Field<String>("Name");
                colw.DataPropertyName = dr.Field<String>("Tag");
                colw.SortMode = DataGridViewColumnSortMode.NotSortable;
                colw.CellTemplate = new DataGridViewTextBoxCell();

                DataGridViewCellStyle cs = new DataGridViewCellStyle();
                // Right-aligned because these columns hold numeric work values.
                cs.Alignment = DataGridViewContentAlignment.MiddleRight;
                colw.DefaultCellStyle = cs;

                this.dataGridView_Data.Columns.Add(colw);
            }
        }

        /// <summary>
        /// Applies the eight WorkName definitions to grid columns 3-10 after the display-setting
        /// dialog. The columns are renamed in place rather than rebuilt.
        /// </summary>
        private void UpdateDataGridView()
        {
            for (int col_no = 0; col_no < 8; col_no++)
            {
                GridTable gt = null;

                switch (col_no)
                {
                    case 0:
                        gt = this.m_DispSettingInfo.WorkName1;
                        break;
                    case 1:
                        gt = this.m_DispSettingInfo.WorkName2;
                        break;
                    case 2:
                        gt = this.m_DispSettingInfo.WorkName3;
                        break;
                    case 3:
                        gt = this.m_DispSettingInfo.WorkName4;
                        break;
                    case 4:
                        gt = this.m_DispSettingInfo.WorkName5;
                        break;
                    case 5:
                        gt = this.m_DispSettingInfo.WorkName6;
                        break;
                    case 6:
                        gt = this.m_DispSettingInfo.WorkName7;
                        break;
                    case 7:
                        gt = this.m_DispSettingInfo.WorkName8;
                        break;
                }

                // The first three grid columns are the designer's UseFlg, W and M, so the eight
                // configured columns start at index 3. Without WordSetting.xml at start
                // CreateDataGridView added none, so the missing columns are added here.
                if (this.dataGridView_Data.Columns.Count <= col_no + 3)
                {
                    // Mono の DataGridView は列幅の自動調整中に列を追加できないため、調整を止めて足す
                    this.dataGridView_Data.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                    this.dataGridView_Data.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable });
                    this.dataGridView_Data.Columns[col_no + 3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    this.dataGridView_Data.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                }
                // After this, CreateDataTableToDataGridView and button_ADD use the new tag as the
                // column name and prefix.
                this.dataGridView_Data.Columns[col_no + 3].Name = gt.Tag;
                this.dataGridView_Data.Columns[col_no + 3].HeaderText = gt.Name;
                this.dataGridView_Data.Columns[col_no + 3].DataPropertyName = gt.Tag;
            }
        }

        private void button_Send_Click(object sender, EventArgs e)
        {
            // An empty title or empty body each needs an explicit Yes. The default button is No,
            // so pressing Enter cancels.
            if (String.IsNullOrEmpty(this.textbox_Mail_Title.Text))
            {
                if (MessageBox.Show("タイトルが未入力です送信してもよろしいですか？", "質問", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }
            if (String.IsNullOrEmpty(this.textbox_Mail_Main.Text))
            {
                if (MessageBox.Show("本文が未入力です送信してもよろしいですか？", "質問", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }
            // When no client info exists, the click does nothing.
            if(this.m_MailClientInfo != null)
            {
                try
                {
                    // button_ADD ends every block with "//", so each piece here is one block; the
                    // first piece also carries the X header line.
                    String[] tmps = this.textbox_Mail_Main.Text.Split(new String[]{"//"}, StringSplitOptions.RemoveEmptyEntries);

                    StringBuilder msg = new StringBuilder();
                    msg.AppendLine("送信確認");

                    foreach (String tmp in tmps)
                    {
                        // Requires a 'Y' after position 0, followed by at least eight characters.
                        // Fewer characters make Substring throw, which the outer catch reports as
                        // a send failure.
                        if (tmp.IndexOf('Y') > 0)
                        {
                            Console.WriteLine(tmp.Substring(tmp.IndexOf('Y') + 1, 8));
                            DateTime dtLogYmd = DateTime.Now;
                            if (DateTime.TryParseExact(tmp.Substring(tmp.IndexOf('Y') + 1, 8), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out dtLogYmd))
                            {
                                if (tmp.IndexOf('R') > 0)
                                {
                                    Console.WriteLine(tmp.Substring(tmp.IndexOf('R') + 1, 3));
                                        
                                    int iRequestType = 0;
                                    // A non-numeric code leaves iRequestType at 0, which falls to
                                    // default and adds no line. For example, "R002" parses to 2, a
                                    // day read.
                                    Int32.TryParse(tmp.Substring(tmp.IndexOf('R') + 1, 3), out iRequestType);
                                
                                    switch (iRequestType)
                                    {
                                        case 1:
                                            // Apart from the MM and dd specifiers, the Japanese
                                            // text in the format string is copied as literal text.
                                            msg.AppendLine(dtLogYmd.ToString("MM月dd日の日報登録です。" ));
                                            break;
                                        case 2:
                                            msg.AppendLine(dtLogYmd.ToString("MM月dd日の日報読出です。"));
                                            break;
                                        case 3:
                                            msg.AppendLine(dtLogYmd.ToString("MM月の月報読出です。"));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    
                    msg.AppendLine("送信してよろしいですか？");
                    // Button2 (No) is the default, so the mail is only sent on an explicit Yes.
                    if(System.Windows.Forms.DialogResult.No == MessageBox.Show(msg.ToString(), "送信確認",MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    {
                        return;
                    }
                    // 送信
                    List<string> list = new List<string>();
                    // An empty BCC box sends with a null list.
                    if (String.IsNullOrEmpty(this.textbox_BCC.Text))
                    {
                        this.m_SendMail.Send(m_MailClientInfo, null, this.textbox_Mail_Title.Text, this.textbox_Mail_Main.Text);

                    }
                    else
                    {
                        if (this.checkBox_BccUseFlg.Checked)
                        {
                            // Entries are split on commas only and not trimmed, so spaces around
                            // an address stay in that entry.
                            Array.ForEach<string>(this.textbox_BCC.Text.Split(','), s => list.Add(s));
                        }
                        else
                        {
                            // With the checkbox off, the typed BCC addresses are kept in the box
                            // but not sent.
                            list = null;
                        }

                        this.m_SendMail.Send(m_MailClientInfo, list, this.textbox_Mail_Title.Text, this.textbox_Mail_Main.Text);
                    }
                    
                    MessageBox.Show("送信完了しました。");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("送信失敗\r\n " + ex.Message.ToString());
                }
            }
        }


        private void button_Clear_Click(object sender, EventArgs e)
        {
            // Clears only the body. The title and grid stay, so the next button_ADD writes a new X
            // header line.
            this.textbox_Mail_Main.Text = null;
        }

        private void ToolStripMenuItem_ClientSetting_Click(object sender, EventArgs e)
        {
            using (FormSetting fs = new FormSetting(this.m_MailClientInfo))
            {
                // Only on OK is the field replaced. The new settings reach disk when the form
                // closes, not here.
                if(fs.ShowDialog() == DialogResult.OK)
                {
                    this.m_MailClientInfo = fs.CreateMailInfo();
                }
            }
        }
        private void ToolStripMenuItem_DispSetting_Click(object sender, EventArgs e)
        {
            using (FormDispSetting fds = new FormDispSetting(this.m_DispSettingInfo))
            {
                if (fds.ShowDialog() == DialogResult.OK)
                {
                    // On OK the columns are renamed, the title is rebuilt the same way InitData
                    // builds it, and WordSetting.xml is rewritten at once.
                    this.m_DispSettingInfo = fds.CreateDispInfo();
                    this.UpdateDataGridView();
                    FileVersionInfo version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    this.Text = "メールdeレポート　日報送信　Ver" + version.FileMajorPart + "." + version.FileMinorPart + version.FileBuildPart + "　" + m_DispSettingInfo.CompanyName;    // 会社名

                    this.WriteDispSettingFile();
                }
            }
        }

        private void button_ADD_Click(object sender, EventArgs e)
        {
            using (DataTable dt = this.CreateDataTableToDataGridView())
            {
                // The string comparison works because CreateDataTableToDataGridView converts
                // checkbox bools to the column's "1"/"0" values.
                var rows = dt.AsEnumerable().Where(r => r.Field<String>("UseFlg") == "1");

                int id = 0;
                double sumTime = 0;

                // The user ID must parse as an integer. It is later padded to three digits, so 7
                // becomes "007".
                if (!int.TryParse(this.textbox_UserID.Text, out id))
                {
                    MessageBox.Show("ユーザーIDが有効ではありません。");
                    return;
                }

                // The title is overwritten before validation, so it changes even when the function
                // returns early for lack of ticked rows.
                this.textbox_Mail_Title.Text = this.textbox_Titledata.Text;
                
                StringBuilder strb = new StringBuilder();

                // 送信リクエスト選択
                ComboBoxItemEType comboReqType = (ComboBoxItemEType)this.comboBox_SendType.SelectedItem;
                
                // Header line: the service code, then "Y" and the picker date in yyyyMMdd.
                strb.AppendLine(String.Format("{0},Y{1}", comboReqType.Value, this.dateTimePicker_Data.Value.ToString("yyyyMMdd")));

                // Only registration (R001) lists rows; the read requests send just the header
                // line.
                if (comboReqType.Value == "R001")
                {
                    if (rows.Count() > 0)
                    {
                        foreach (DataRow dr in rows)
                        {
                            // Each ticked row yields one line starting with "W" and the work
                            // subject. The remaining columns follow in grid order, and empty cells
                            // are skipped.
                            var strbb = new StringBuilder(String.Format("W {0}", dr.Field<String>("W")));
                            foreach (DataColumn col in dt.Columns)
                            {
                                if (dr[col.ColumnName] != DBNull.Value && dr[col.ColumnName] != null && !String.IsNullOrEmpty(dr[col.ColumnName].ToString())
                                    && col.ColumnName != "UseFlg" && col.ColumnName != "W")
                                {
                                    if (col.ColumnName.ToUpper() == "M")
                                    {
                                        strbb.Append(String.Format(",M {0}", dr[col.ColumnName].ToString()));
                                    }
                                    else
                                    {
                                        double dTime = 0;
                                        if (double.TryParse(dr[col.ColumnName].ToString(), out dTime))
                                        {
                                            // A numeric column gives its tag followed by the value
                                            // to two decimals, so tag "A" with 1.5 gives ",A1.50".
                                            // Non-numeric text is dropped silently.
                                            strbb.Append(String.Format(",{0}{1}", col.ColumnName, dTime.ToString("0.00")));

                                            sumTime += dTime;
                                        }
                                    }
                                }
                            }
                            strb.AppendLine(strbb.ToString());
                        }
                    }
                    else
                    {
                        MessageBox.Show("有効行がありません。");
                        return;
                    }

                    // Total of all numeric values, in default double formatting: 1.5 and 2 give
                    // "S3.5".
                    strb.AppendLine(String.Format("S{0}", sumTime));
                }

                // This terminator is what button_Send splits on.
                strb.AppendLine("//");

                // The X header line (user ID, password and optional request code) is written only
                // into an empty body, so later blocks share one header. For example, ID 7,
                // password p and "日報更新" give "X007,Zp,UPD".
                if (String.IsNullOrEmpty(this.textbox_Mail_Main.Text))
                {
                    ComboBoxItemEType comboItem = (ComboBoxItemEType)this.comboBox_Type.SelectedItem;
                    this.textbox_Mail_Main.Text = String.Format("X{0},Z{1}{2}\r\n", id.ToString("000"), this.textbox_UserPass.Text, String.IsNullOrEmpty(comboItem.Value) ? null : "," + comboItem.Value);
                }

                this.textbox_Mail_Main.Text += strb.ToString();
            }
        }

        private void ToolStripMenuItem_SendLog_Click(object sender, EventArgs e)
        {
            // Opens a non-modal log window over m_dtSendLog.
            FormLogList fll = new FormLogList(this.m_dtSendLog);
            fll.Show();
        }

        private void 終了ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Draws the 1-based row number centred in the row header, as the grid has no built-in row
        /// numbering.
        /// </summary>
        private void dataGridView_Data_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            System.Windows.Forms.DataGridView dgv = sender as System.Windows.Forms.DataGridView;
            var rowNumber = (e.RowIndex + 1).ToString();
            var fmt = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
            var bounds = new System.Drawing.Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, bounds, fmt);
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Xml保存
            try
            {
                // Saves the grid snapshot as Shift_JIS XML without a schema. InitData re-infers
                // the schema, apart from the pre-typed UseFlg column.
                XmlTextWriter writer = new XmlTextWriter(this.DATA_PATH, Encoding.GetEncoding("Shift_JIS"));
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                this.CreateDataTableToDataGridView().WriteXml(writer);
                writer.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("作業日報データ保存失敗。" + ex.Message.ToString());
            }
            try
            {
                // GetDataTable may return null, in which case the encrypted client settings file
                // is left unchanged.
                using (DataTable dt = this.m_MailClientInfo.GetDataTable())
                {
                    if (dt != null)
                    {
                        DataSet ds = new DataSet();
                        ds.Tables.Add(dt);
                        XmlControl.Encrypt(this.CONFIG_CLIENT_SETTING_PATH, ds, "test");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("クライアントメール情報設定失敗。" + ex.Message.ToString());
            }

            // Save also persists the IsUpgrated flag set in InitData.
            Properties.Settings.Default["UserID"] = this.textbox_UserID.Text;
            Properties.Settings.Default["UserPass"] = this.textbox_UserPass.Text;
            Properties.Settings.Default["Title"] = this.textbox_Titledata.Text;
            Properties.Settings.Default["BCC"] = this.textbox_BCC.Text;
            Properties.Settings.Default.Save();
        }

        private void dataGridView_Data_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifiers, so only a bare Delete or Backspace clears cells.
            if (e.KeyData == Keys.Delete || e.KeyData == Keys.Back)
            {
                foreach (DataGridViewCell dgvc in this.dataGridView_Data.SelectedCells)
                {
                    // For a checkbox cell the cast gives null, NullCheck returns true and the
                    // UseFlg value is kept. Text cells are set to DBNull.
                    DataGridViewTextBoxCell cell = dgvc as DataGridViewTextBoxCell;
                    if (!this.NullCheck(cell))
                    {
                        dgvc.Value = DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the grid into a new unbound table named "Data", with columns named by grid column
        /// Name in grid order. It skips the new-row placeholder.
        /// </summary>
        private DataTable CreateDataTableToDataGridView()
        {
            DataTable dt = new DataTable("Data");
            foreach (DataGridViewColumn column in this.dataGridView_Data.Columns)
            {
                if (column.ValueType != null)
                {
                    // A column without a ValueType becomes a string column.
                    dt.Columns.Add(column.Name, column.ValueType);
                }
                else
                {
                    dt.Columns.Add(column.Name);
                }
            }
            foreach (DataGridViewRow row in this.dataGridView_Data.Rows)
            {
                if (!row.IsNewRow)
                {
                    List<object> cells = new List<object>();
                    foreach (DataGridViewCell c in row.Cells)
                    {
                        // Mono のチェックボックスセルはクリックで TrueValue/FalseValue ではなく bool を持つため、"1"/"0" に直す
                        cells.Add(c.Value is bool ? ((bool)c.Value ? this.UseFlg.TrueValue : this.UseFlg.FalseValue) : c.Value);
                    }

                    // Values are added by position, relying on each row's cells following the same
                    // order as the columns.
                    dt.Rows.Add(cells.ToArray());
                }
            }
            return dt;
        }

        /// <summary>
        /// Writes a Word root holding one COMPANY/Name element and eight GRID elements (Index, Tag,
        /// Name). InitData reads these back as the COMPANY and GRID tables.
        /// </summary>
        public void WriteDispSettingFile()
        {
            XmlTextWriter writer = null;

            try
            {
                writer = new XmlTextWriter(this.CONFIG_FILE_PATH, Encoding.GetEncoding("Shift_JIS"));
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("Word");
                writer.WriteStartElement("COMPANY");
                writer.WriteElementString("Name", this.m_DispSettingInfo.CompanyName);
                writer.WriteEndElement();

                for (int i = 0; i < 8; i++)
                {
                    GridTable gt = null;

                    switch (i)
                    {
                        case 0:
                            gt = this.m_DispSettingInfo.WorkName1;
                            break;
                        case 1:
                            gt = this.m_DispSettingInfo.WorkName2;
                            break;
                        case 2:
                            gt = this.m_DispSettingInfo.WorkName3;
                            break;
                        case 3:
                            gt = this.m_DispSettingInfo.WorkName4;
                            break;
                        case 4:
                            gt = this.m_DispSettingInfo.WorkName5;
                            break;
                        case 5:
                            gt = this.m_DispSettingInfo.WorkName6;
                            break;
                        case 6:
                            gt = this.m_DispSettingInfo.WorkName7;
                            break;
                        case 7:
                            gt = this.m_DispSettingInfo.WorkName8;
                            break;
                        default:
                            continue;
                    }
                    writer.WriteStartElement("GRID");
                    writer.WriteElementString("Index", gt.Index.ToString());
                    writer.WriteElementString("Tag", gt.Tag);
                    writer.WriteElementString("Name", gt.Name);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            catch (Exception ex)
            {
                MessageBox.Show("表示設定データ保存失敗。" + ex.Message.ToString());
            }
            finally
            {
                // Closes the file even when writing fails part-way.
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
    }
}
