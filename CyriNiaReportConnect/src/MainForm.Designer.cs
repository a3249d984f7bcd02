namespace CyriNiaReportConnect
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.btnMailConf = new System.Windows.Forms.Button();
			this.btnMemberConf = new System.Windows.Forms.Button();
			this.btnConnect = new System.Windows.Forms.Button();
			this.pboxLamp = new System.Windows.Forms.PictureBox();
			this.lblConnectLamp = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnUserIdAndNumber = new System.Windows.Forms.Button();
			this.listView = new CyriNiaReportLib.DoubleBufferedListView();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.btnDisplaySetting = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pboxLamp)).BeginInit();
			this.SuspendLayout();
			// 
			// btnMailConf
			// 
			this.btnMailConf.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnMailConf.AutoSize = true;
			this.btnMailConf.Location = new System.Drawing.Point(4, 344);
			this.btnMailConf.Margin = new System.Windows.Forms.Padding(2);
			this.btnMailConf.Name = "btnMailConf";
			this.btnMailConf.Size = new System.Drawing.Size(87, 30);
			this.btnMailConf.TabIndex = 1;
			this.btnMailConf.Text = "通信設定(&C)";
			this.btnMailConf.UseVisualStyleBackColor = true;
			this.btnMailConf.Click += new System.EventHandler(this.btnMailConf_Click);
			// 
			// btnMemberConf
			// 
			this.btnMemberConf.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnMemberConf.AutoSize = true;
			this.btnMemberConf.Location = new System.Drawing.Point(95, 344);
			this.btnMemberConf.Margin = new System.Windows.Forms.Padding(2);
			this.btnMemberConf.Name = "btnMemberConf";
			this.btnMemberConf.Size = new System.Drawing.Size(93, 30);
			this.btnMemberConf.TabIndex = 2;
			this.btnMemberConf.Text = "メンバー設定(&M)";
			this.btnMemberConf.UseVisualStyleBackColor = true;
			this.btnMemberConf.Click += new System.EventHandler(this.btnMemberConf_Click);
			// 
			// btnConnect
			// 
			this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnConnect.AutoSize = true;
			this.btnConnect.Location = new System.Drawing.Point(533, 344);
			this.btnConnect.Margin = new System.Windows.Forms.Padding(2);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.Size = new System.Drawing.Size(87, 30);
			this.btnConnect.TabIndex = 6;
			this.btnConnect.Text = "通信開始(&S)";
			this.btnConnect.UseVisualStyleBackColor = true;
			this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
			// 
			// pboxLamp
			// 
			this.pboxLamp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pboxLamp.Image = global::CyriNiaReportConnect.Properties.Resources.off_lamp16;
			this.pboxLamp.Location = new System.Drawing.Point(490, 358);
			this.pboxLamp.Margin = new System.Windows.Forms.Padding(2);
			this.pboxLamp.Name = "pboxLamp";
			this.pboxLamp.Size = new System.Drawing.Size(13, 14);
			this.pboxLamp.TabIndex = 4;
			this.pboxLamp.TabStop = false;
			// 
			// lblConnectLamp
			// 
			this.lblConnectLamp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblConnectLamp.AutoSize = true;
			this.lblConnectLamp.Location = new System.Drawing.Point(476, 344);
			this.lblConnectLamp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblConnectLamp.Name = "lblConnectLamp";
			this.lblConnectLamp.Size = new System.Drawing.Size(50, 12);
			this.lblConnectLamp.TabIndex = 5;
			this.lblConnectLamp.Text = "通信無し";
			// 
			// btnUserIdAndNumber
			// 
			this.btnUserIdAndNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnUserIdAndNumber.AutoSize = true;
			this.btnUserIdAndNumber.Location = new System.Drawing.Point(294, 344);
			this.btnUserIdAndNumber.Margin = new System.Windows.Forms.Padding(2);
			this.btnUserIdAndNumber.Name = "btnUserIdAndNumber";
			this.btnUserIdAndNumber.Size = new System.Drawing.Size(98, 30);
			this.btnUserIdAndNumber.TabIndex = 4;
			this.btnUserIdAndNumber.Text = "ID登録(&I)";
			this.btnUserIdAndNumber.UseVisualStyleBackColor = true;
			this.btnUserIdAndNumber.Click += new System.EventHandler(this.btnUserIdAndNumber_Click);
			// 
			// listView
			// 
			this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader5,
			this.columnHeader6,
			this.columnHeader7,
			this.columnHeader8});
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(4, 10);
			this.listView.Margin = new System.Windows.Forms.Padding(2);
			this.listView.Name = "listView";
			this.listView.ShowItemToolTips = true;
			this.listView.Size = new System.Drawing.Size(617, 328);
			this.listView.TabIndex = 0;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "日時";
			this.columnHeader5.Width = 121;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "通信";
			this.columnHeader6.Width = 70;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "メールアドレス";
			this.columnHeader7.Width = 167;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "メール本文";
			this.columnHeader8.Width = 642;
			// 
			// btnDisplaySetting
			// 
			this.btnDisplaySetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDisplaySetting.AutoSize = true;
			this.btnDisplaySetting.Location = new System.Drawing.Point(192, 344);
			this.btnDisplaySetting.Margin = new System.Windows.Forms.Padding(2);
			this.btnDisplaySetting.Name = "btnDisplaySetting";
			this.btnDisplaySetting.Size = new System.Drawing.Size(98, 30);
			this.btnDisplaySetting.TabIndex = 3;
			this.btnDisplaySetting.Text = "表示設定(&D)";
			this.btnDisplaySetting.UseVisualStyleBackColor = true;
			this.btnDisplaySetting.Click += new System.EventHandler(this.btnDisplaySetting_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(623, 378);
			this.Controls.Add(this.btnDisplaySetting);
			this.Controls.Add(this.btnUserIdAndNumber);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.lblConnectLamp);
			this.Controls.Add(this.pboxLamp);
			this.Controls.Add(this.btnConnect);
			this.Controls.Add(this.btnMemberConf);
			this.Controls.Add(this.btnMailConf);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "メールdeレポート";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pboxLamp)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button btnMailConf;
		private System.Windows.Forms.Button btnMemberConf;
		private System.Windows.Forms.Button btnConnect;
		private System.Windows.Forms.PictureBox pboxLamp;
		private System.Windows.Forms.Label lblConnectLamp;
		private System.Windows.Forms.ToolTip toolTip;
		private CyriNiaReportLib.DoubleBufferedListView listView;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.Button btnUserIdAndNumber;
		private System.Windows.Forms.Button btnDisplaySetting;
	}
}
