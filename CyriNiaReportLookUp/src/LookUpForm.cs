/*
 * Shows a window that, when it loads, reads reports from the database for the report type held in
 * the Interrogating object and fills a two-column list view with the results. Each loader opens
 * its own MngrDb in a using block. It adds rows whose Tag keeps the fetched DailyReport or list.
 * It wraps any failure in an MdrException with its own number, which the Load handler shows in a
 * message box. Double-click or Enter on a selected row passes the shared configuration objects and
 * that row's Tag to a new PreviewForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyriNiaReportLib;

namespace CyriNiaReportLookUp {

    internal class LookUpForm : Form {

        /// <summary>
        /// The four fields are stored by the constructor. They are handed unchanged to every
        /// PreviewForm this window opens; the loaders read m_db_conf, m_interrogating and
        /// m_mem_conf_list.
        /// </summary>
        PostgresConf		m_db_conf;
        Interrogating       m_interrogating;
        ListMemberConf      m_mem_conf_list;
        List<GroupRecord>   m_group_record_list;

        private IContainer components;
        private Button btnExit;
        private DoubleBufferedListView listView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label lblFoundItemCountTitle;
        private Label lblFoundItemCount;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="db_conf"></param>
        /// <param name="inquiry"></param>
        /// <param name="mem_conf_list"></param>
        public LookUpForm(
                        PostgresConf        db_conf
                    ,   Interrogating       inquiry
                    ,   ListMemberConf      mem_conf_list
                    ,   List<GroupRecord>   group_record_list
                )
        {
            this.InitializeComponent();
            // Set after InitializeComponent, because that method assigns Text its own value and
            // would overwrite an earlier assignment.
            this.Text = Define.AppCaption;
            this.m_db_conf = db_conf;
            this.m_interrogating = inquiry;
            this.m_mem_conf_list = mem_conf_list;
            this.m_group_record_list    = group_record_list;
        }

        #region デストラクタ＆後始末

        /// <summary>
        /// 後始末
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LookUpForm_Load(object sender, EventArgs e)
        {
            try
            {
                // There is no default branch, so any other report type loads nothing and the count
                // label shows 0.
                switch( this.m_interrogating.ReportType  )
                {
                    case Interrogating.ReportTypes.daily_report:                                     
                        this.LoadDailyData();
                        break;

                    case Interrogating.ReportTypes.monthly_report:
                    case Interrogating.ReportTypes.monthly_report_details:
                    case Interrogating.ReportTypes.monthly_report_whole:
                    case Interrogating.ReportTypes.monthly_report_subject:
                        this.LoadMonthlyData();
                        break;

                    case Interrogating.ReportTypes.error_log:
                        this.LoadErrorLog();
                        break;

                }

                // Runs even when a loader returned early after a missing-member warning, so the
                // label then shows the rows added so far.
                this.lblFoundItemCount.Text = this.listView.Items.Count.ToString();

            }
            catch(MdrException ex)
            {
                // Only MdrException is caught here; each loader converts every exception into one,
                // so Num (1401, 1402 or 1403) tells which loader failed.
                MessageBox.Show(string.Format("{0} {1}", ex.Num, ex.Message),
                                    Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 日報表示のデータをリストビューに追加する
        /// </summary>
        private void LoadDailyData()
        {
            try
            {
                MemberConf      mem_conf;
                // A MemberId of -1 skips this existence check and is passed as is to
                // GetDailyReport. The early return is not an error, so Load still sets the count.
                if( this.m_interrogating.MemberId != -1)
                {
                    mem_conf = this.m_mem_conf_list.Find(this.m_interrogating.MemberId);
                    if(mem_conf == null)
                    {
                        MessageBox.Show("指定の社員番号 " + this.m_interrogating.MemberId.ToString()  + " は存在しません。",
                            Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                using( MngrDb mdr_db = new MngrDb(this.m_db_conf) )
                { 
                    // Steps one day at a time from StartDate to EndDate inclusive. If StartDate is
                    // after EndDate, no query is made and no rows are added.
                    for( DateTime dt = this.m_interrogating.StartDate; dt <= this.m_interrogating.EndDate; dt = dt.AddDays(1))
                    { 
                        List<DailyReport> list = DailyReport.GetDailyReport(
                            mdr_db, this.m_interrogating.MemberId, dt);

                        foreach( DailyReport record in list )
                        { 
                            string subject = "";
                            // Joins the work subjects in order with " , ", so subjects A, B, C
                            // become "A , B , C". A report with no works gets an empty subject.
                            if( record.Works.Count > 0)
                            { 
                                subject = record.Works[0].Subject;
                                for( int i = 1; i < record.Works.Count; i++)
                                {
                                    subject = subject + " , " + record.Works[i].Subject;
                                }
                            }

                            // Reports whose member is not in m_mem_conf_list are dropped without a
                            // message and do not count toward the total.
                            mem_conf = this.m_mem_conf_list.Find(record.MemberId);
                            if( mem_conf != null)
                            { 
                                // D3 pads the member id to three digits, so 7 becomes "007".
                                // Larger ids print in full.
                                string conv = string.Format("{0:D3} : {1} : {2}", 
                                    record.MemberId, mem_conf.Name, subject);

                                ListViewItem	item	= new ListViewItem( 
                                    record.Date.ToShortDateString());
                                item.SubItems.Add( conv );
                                // For daily rows the Tag is the single DailyReport, which the
                                // double-click and Enter handlers pass to PreviewForm.
                                item.Tag = record;
                                this.listView.Items.Add( item );
                            }

                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure, including one from the database, is rethrown as number 1401 with
                // the original message appended.
                throw new MdrException( 1401,
                    string.Format("日報データをロード中にエラーが発生しました。\n{0}", ex.Message) );
            }
        }

        /// <summary>
        /// 月報表示のデータをリストビューに追加する
        /// </summary>
        private void LoadMonthlyData()
        {
            try
            {
                using( MngrDb mdr_db = new MngrDb(this.m_db_conf) )
                { 
                    // The lookup is made for every monthly type. Only monthly_report and
                    // monthly_report_details require it to succeed and later use the member's
                    // name.
                    MemberConf      mem_conf = this.m_mem_conf_list.Find(
                        this.m_interrogating.MemberId);

                    if(this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report 
                        || this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details )
                    { 
                        if(mem_conf == null)
                        {
                            MessageBox.Show("指定の社員番号 " + this.m_interrogating.MemberId.ToString()  + " は存在しません。",
                                Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    List<DailyReport>   src_lst = null;

                    // 全社員件名検索の場合
                    if(this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole 
                        || this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_subject)
                    { 
                        // The whole-company search uses both StartDate and EndDate, while the
                        // subject search receives only StartDate.
                        if(this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
                        { 
                            src_lst = DailyReport.GetMonthlyReportWhole(
                                mdr_db, this.m_interrogating.SearchType, this.m_interrogating.Subject, 
                                this.m_interrogating.StartDate, this.m_interrogating.EndDate, this.m_mem_conf_list.Members);
                        }
                        else if(this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_subject)
                        { 
                            src_lst = DailyReport.GetMonthlyReportWithSubject(
                                mdr_db, this.m_interrogating.SearchType, this.m_interrogating.Subject, 
                                this.m_interrogating.StartDate, this.m_mem_conf_list.Members);
                        }

                        if(src_lst != null)
                        { 
                            DailyReport record = null;
                            string description = "";

                            // ヘッダに検索件名を表示
                            description = string.Format("{0}  ", this.m_interrogating.Subject);

                            // 社員名を追加
                            List<int>   cur_lst = new List<int>();
                            // cur_lst is kept sorted so BinarySearch works. A negative result's
                            // complement (~pos) is the insertion index that keeps the order. Each
                            // member's name is appended once, in order of first appearance, so ids
                            // 5, 3, 5 give the name of 5 then the name of 3.
                            for(int i = 0; i < src_lst.Count; i++)
                            { 
                                record = src_lst[i];
                                int pos = cur_lst.BinarySearch(record.MemberId);
                                if(pos < 0)
                                { 
                                    cur_lst.Insert(~pos, record.MemberId);
                                    // Members not found in the list are still recorded in cur_lst
                                    // but add no name.
                                    MemberConf conf = this.m_mem_conf_list.Find(record.MemberId);
                                    if(conf != null)
                                    { 
                                        description += conf.Name + ",";
                                    }
                                }
                            }

                            // The date column is built from StartDate as four-digit year,
                            // two-digit month and the literal "01".
                            ListViewItem	item	= new ListViewItem(
                                string.Format("{0:D4}{1:D2}01", 
                                    this.m_interrogating.StartDate.Year, this.m_interrogating.StartDate.Month));
                            // A single row is added for the whole result even when src_lst is
                            // empty, and its Tag is the entire list.
                            item.SubItems.Add( description.TrimEnd(new char[]{ ',' }) );
                            item.Tag = src_lst;
                            this.listView.Items.Add( item );
                        }
                    }
                    else
                    { 
                        // The loop steps one month at a time from the first day of StartDate's month,
                        // so the month of EndDate is always included.
                        for( DateTime dt = new DateTime(this.m_interrogating.StartDate.Year, this.m_interrogating.StartDate.Month, 1); dt <= this.m_interrogating.EndDate; dt = dt.AddMonths(1))
                        { 
                            // src_lst is reassigned on every pass, so each month's row reflects
                            // only that month's query.
                            if(this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report)
                            { 
                                src_lst = DailyReport.GetMonthlyReport(mdr_db, this.m_interrogating.MemberId, dt);
                            }
                            else if(this.m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
                            { 
                                src_lst = DailyReport.GetMonthlyReportDetails(mdr_db, 
                                    this.m_interrogating.MemberId, this.m_interrogating.SearchType, this.m_interrogating.Subject, dt);
                            }

                            // Months with a null or empty result add no row.
                            if(src_lst != null && src_lst.Count > 0)
                            { 
                                DailyReport record = null;
                                string description = "";

                                string subject = "";
                                List<string>   subject_lst = new List<string>();

                                // Only the first 100 records of the month are scanned for
                                // subjects. The Tag below still carries the full list.
                                for( int i = 0; i < src_lst.Count && i < 100; i++)
                                { 
                                    record = src_lst[i];

                                    for(int ix = 0; ix < record.Works.Count; ix++)
                                    { 
                                        subject = record.Works[ix].Subject;
                                        // subject_lst holds distinct subjects in sorted order only
                                        // to find duplicates; the description keeps each subject
                                        // once, in order of first appearance.
                                        int pos = subject_lst.BinarySearch(subject);
                                        if(pos < 0)
                                        { 
                                            subject_lst.Insert(~pos, subject);

                                            if(record.Works.Count > 0)
                                            { 
                                                description = description + subject + ",";
                                            }
                                        }
                                    }
                                }

                                // record is the last record scanned (index min(Count, 100) - 1),
                                // so its MemberId labels the row. mem_conf is non-null here
                                // because of the earlier check for these two report types.
                                description = string.Format("{0:D3} : {1} : {2}", 
                                    record.MemberId, mem_conf.Name, description.TrimEnd(new char[]{ ',' }));

                                // Unlike the whole and subject searches, the date column comes
                                // from the record's own date, not from the loop month.
                                ListViewItem	item	= new ListViewItem(
                                    string.Format("{0:D4}{1:D2}01", record.Date.Year, record.Date.Month));
                                item.SubItems.Add( description );
                                item.Tag = src_lst;
                                this.listView.Items.Add( item );
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Rethrown as number 1402 with the original message, which also covers a failure
                // from any month's query.
                throw new MdrException(1402,
                    string.Format( "月報データをロード中にエラーが発生しました。\n{0}", ex.Message) );
            }
        }

        /// <summary>
        /// エラーログを表示する
        /// </summary>
        private void LoadErrorLog()
        {
            try
            { 
                using( MngrDb mdr_db = new MngrDb(this.m_db_conf) )
                { 
                    // Both ends are moved to the first day of their months, so every month from
                    // StartDate's to EndDate's is queried inclusively, whatever the day or time of
                    // day.
                    DateTime    wk_start = new DateTime( 
                        this.m_interrogating.StartDate.Year, this.m_interrogating.StartDate.Month, 1);
                    DateTime    wk_end = new DateTime( 
                        this.m_interrogating.EndDate.Year, this.m_interrogating.EndDate.Month, 1);

                    for( DateTime dt = wk_start; dt <= wk_end; dt = dt.AddMonths(1))
                    {
                        List<ErrorLog>  list = ErrorLog.GetErrorList(mdr_db, dt);
                        // A null result skips the month. Otherwise the row's date column is taken
                        // from the first entry's year and month in yyyyMM form.
                        if( list != null)
                        { 
                            ListViewItem	item	= new ListViewItem(
                                string.Format("{0:D4}{1:D2}", list[0].Date.Year, list[0].Date.Month)
                            );
 
                            string subject = "";
                            foreach(ErrorLog record in list)
                            { 
                                // Messages are joined in fetched order, each followed by a space.
                                subject = subject + record.Message + " ";
                            }
                            item.SubItems.Add( subject );

                            // Reverse works in place after the summary text is built, so the
                            // summary keeps the fetched order while the list stored in the Tag for
                            // the preview is in reverse order.
                            list.Reverse();
                            item.Tag = list;

                            this.listView.Items.Add( item );
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Rethrown as number 1403 with the original message.
                throw new MdrException( 1403,
                    string.Format("エラーログをロード中にエラーが発生しました。\n{0}", ex.Message) );
            }
        }

        /// <summary>
        /// ダブルクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only the first selected row is used. Its Tag is a DailyReport for daily reports, a
            // List<DailyReport> for monthly reports, or a List<ErrorLog> for the error log.
            if(this.listView.SelectedItems.Count > 0)
            {
                PreviewForm form = new PreviewForm(
                    this.m_db_conf, this.m_interrogating, this.m_mem_conf_list, this.m_group_record_list, 
                    this.listView.SelectedItems[0].Tag );
                // Show with this window as owner opens the preview without blocking, so several
                // previews can be open at once.
                form.Show(this);
            }
        }

        /// <summary>
        /// エンター
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter does the same as a double-click on the first selected row. Other keys, or no
            // selection, do nothing.
            if(e.KeyCode == Keys.Return && this.listView.SelectedItems.Count > 0)
            {
                PreviewForm	form	= new PreviewForm(
                    this.m_db_conf, this.m_interrogating, this.m_mem_conf_list, this.m_group_record_list,
                    this.listView.SelectedItems[0].Tag );
                form.Show(this);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LookUpForm));
        	this.btnExit = new System.Windows.Forms.Button();
        	this.listView = new CyriNiaReportLib.DoubleBufferedListView();
        	this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
        	this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
        	this.lblFoundItemCountTitle = new System.Windows.Forms.Label();
        	this.lblFoundItemCount = new System.Windows.Forms.Label();
        	this.SuspendLayout();
        	// 
        	// btnExit
        	// 
        	this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        	this.btnExit.AutoSize = true;
        	this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        	this.btnExit.Location = new System.Drawing.Point(435, 508);
        	this.btnExit.Margin = new System.Windows.Forms.Padding(2);
        	this.btnExit.Name = "btnExit";
        	this.btnExit.Size = new System.Drawing.Size(85, 32);
        	this.btnExit.TabIndex = 1;
        	this.btnExit.Text = "終了(&X)";
        	this.btnExit.UseVisualStyleBackColor = true;
        	this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
        	// 
        	// listView
        	// 
        	this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
        	this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2});
        	this.listView.FullRowSelect = true;
        	this.listView.GridLines = true;
        	this.listView.HideSelection = false;
        	this.listView.Location = new System.Drawing.Point(9, 10);
        	this.listView.Margin = new System.Windows.Forms.Padding(2);
        	this.listView.Name = "listView";
        	this.listView.Size = new System.Drawing.Size(512, 494);
        	this.listView.TabIndex = 2;
        	this.listView.UseCompatibleStateImageBehavior = false;
        	this.listView.View = System.Windows.Forms.View.Details;
        	this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
        	this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
        	// 
        	// columnHeader1
        	// 
        	this.columnHeader1.Text = "日付";
        	this.columnHeader1.Width = 122;
        	// 
        	// columnHeader2
        	// 
        	this.columnHeader2.Text = "件名";
        	this.columnHeader2.Width = 554;
        	// 
        	// lblFoundItemCountTitle
        	// 
        	this.lblFoundItemCountTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        	this.lblFoundItemCountTitle.AutoSize = true;
        	this.lblFoundItemCountTitle.Location = new System.Drawing.Point(7, 518);
        	this.lblFoundItemCountTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        	this.lblFoundItemCountTitle.Name = "lblFoundItemCountTitle";
        	this.lblFoundItemCountTitle.Size = new System.Drawing.Size(31, 12);
        	this.lblFoundItemCountTitle.TabIndex = 3;
        	this.lblFoundItemCountTitle.Text = "件数:";
        	// 
        	// lblFoundItemCount
        	// 
        	this.lblFoundItemCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        	this.lblFoundItemCount.AutoSize = true;
        	this.lblFoundItemCount.Location = new System.Drawing.Point(43, 518);
        	this.lblFoundItemCount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        	this.lblFoundItemCount.Name = "lblFoundItemCount";
        	this.lblFoundItemCount.Size = new System.Drawing.Size(0, 12);
        	this.lblFoundItemCount.TabIndex = 4;
        	// 
        	// LookUpForm
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.ClientSize = new System.Drawing.Size(529, 550);
        	this.Controls.Add(this.lblFoundItemCount);
        	this.Controls.Add(this.lblFoundItemCountTitle);
        	this.Controls.Add(this.listView);
        	this.Controls.Add(this.btnExit);
        	this.DoubleBuffered = true;
        	this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        	this.Margin = new System.Windows.Forms.Padding(2);
        	this.Name = "LookUpForm";
        	this.ShowInTaskbar = false;
        	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        	this.Text = "LookUpForm";
        	this.Load += new System.EventHandler(this.LookUpForm_Load);
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }
    }
}
