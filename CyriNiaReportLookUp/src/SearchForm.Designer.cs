namespace CyriNiaReportLookUp
{
    partial class SearchForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblReportType = new System.Windows.Forms.Label();
            this.combReportType = new System.Windows.Forms.ComboBox();
            this.lblMember = new System.Windows.Forms.Label();
            this.combMember = new System.Windows.Forms.ComboBox();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.lblSubject = new System.Windows.Forms.Label();
            this.combSubject = new System.Windows.Forms.ComboBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblReportType
            // 
            this.lblReportType.AutoSize = true;
            this.lblReportType.Location = new System.Drawing.Point(12, 15);
            this.lblReportType.Name = "lblReportType";
            this.lblReportType.Size = new System.Drawing.Size(56, 12);
            this.lblReportType.TabIndex = 0;
            this.lblReportType.Text = "帳票(&T)：";
            // 
            // combReportType
            // 
            this.combReportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combReportType.FormattingEnabled = true;
            this.combReportType.Items.AddRange(new object[] {
            "日報",
            "月報",
            "エラーログ"});
            this.combReportType.Location = new System.Drawing.Point(96, 12);
            this.combReportType.Name = "combReportType";
            this.combReportType.Size = new System.Drawing.Size(150, 20);
            this.combReportType.TabIndex = 1;
            // 
            // lblMember
            // 
            this.lblMember.AutoSize = true;
            this.lblMember.Location = new System.Drawing.Point(12, 44);
            this.lblMember.Name = "lblMember";
            this.lblMember.Size = new System.Drawing.Size(59, 12);
            this.lblMember.TabIndex = 2;
            this.lblMember.Text = "社員(&M)：";
            // 
            // combMember
            // 
            this.combMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combMember.FormattingEnabled = true;
            this.combMember.Location = new System.Drawing.Point(96, 41);
            this.combMember.Name = "combMember";
            this.combMember.Size = new System.Drawing.Size(250, 20);
            this.combMember.TabIndex = 3;
            // 
            // lblStartDate
            // 
            this.lblStartDate.AutoSize = true;
            this.lblStartDate.Location = new System.Drawing.Point(12, 73);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(66, 12);
            this.lblStartDate.TabIndex = 4;
            this.lblStartDate.Text = "開始日(&S)：";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartDate.Location = new System.Drawing.Point(96, 70);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(150, 19);
            this.dtpStartDate.TabIndex = 5;
            // 
            // lblEndDate
            // 
            this.lblEndDate.AutoSize = true;
            this.lblEndDate.Location = new System.Drawing.Point(12, 102);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(66, 12);
            this.lblEndDate.TabIndex = 6;
            this.lblEndDate.Text = "終了日(&E)：";
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Location = new System.Drawing.Point(96, 99);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(150, 19);
            this.dtpEndDate.TabIndex = 7;
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(12, 131);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(57, 12);
            this.lblSubject.TabIndex = 8;
            this.lblSubject.Text = "件名(&J)：";
            // 
            // combSubject
            // 
            this.combSubject.FormattingEnabled = true;
            this.combSubject.Location = new System.Drawing.Point(96, 128);
            this.combSubject.Name = "combSubject";
            this.combSubject.Size = new System.Drawing.Size(250, 20);
            this.combSubject.TabIndex = 9;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(170, 164);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(85, 25);
            this.btnSearch.TabIndex = 10;
            this.btnSearch.Text = "検索(&F)";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Location = new System.Drawing.Point(261, 164);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(85, 25);
            this.btnExit.TabIndex = 11;
            this.btnExit.Text = "終了(&X)";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // SearchForm
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(360, 201);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.combSubject);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.lblEndDate);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.lblStartDate);
            this.Controls.Add(this.combMember);
            this.Controls.Add(this.lblMember);
            this.Controls.Add(this.combReportType);
            this.Controls.Add(this.lblReportType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SearchForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SearchForm";
            this.Load += new System.EventHandler(this.SearchForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblReportType;
        private System.Windows.Forms.ComboBox combReportType;
        private System.Windows.Forms.Label lblMember;
        private System.Windows.Forms.ComboBox combMember;
        private System.Windows.Forms.Label lblStartDate;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.Label lblEndDate;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.ComboBox combSubject;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnExit;
    }
}
