namespace CyriNiaReportConnect
{
    partial class DlgConnectionConf
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPopServer = new System.Windows.Forms.Label();
            this.tboxPopServer = new System.Windows.Forms.TextBox();
            this.tboxPopPort = new System.Windows.Forms.TextBox();
            this.lblPopPort = new System.Windows.Forms.Label();
            this.tboxUser = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.tboxPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tboxRecieveAddress = new System.Windows.Forms.TextBox();
            this.lblRecieveAddress = new System.Windows.Forms.Label();
            this.tboxSmtpServer = new System.Windows.Forms.TextBox();
            this.lblSmtpServer = new System.Windows.Forms.Label();
            this.lblSmtpSsl = new System.Windows.Forms.Label();
            this.tboxSmtpPort = new System.Windows.Forms.TextBox();
            this.lblSmtpPort = new System.Windows.Forms.Label();
            this.tboxRecieveTimeSpan = new System.Windows.Forms.TextBox();
            this.lblRecieveSpan = new System.Windows.Forms.Label();
            this.tboxRecieveCheckHour = new System.Windows.Forms.TextBox();
            this.lblCheckNotYetRecive = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPopSsl = new System.Windows.Forms.Label();
            this.chboxPopSsl = new System.Windows.Forms.CheckBox();
            this.chboxSmtpSsl = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tboxRecieveCheckMinute = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.gboxRecieve = new System.Windows.Forms.GroupBox();
            this.gboxSend = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblDbUser = new System.Windows.Forms.Label();
            this.tboxDbUser = new System.Windows.Forms.TextBox();
            this.lblDbPassword = new System.Windows.Forms.Label();
            this.tboxDbPassword = new System.Windows.Forms.TextBox();
            this.lblDbServer = new System.Windows.Forms.Label();
            this.tboxDbServer = new System.Windows.Forms.TextBox();
            this.chboxDbSsl = new System.Windows.Forms.CheckBox();
            this.lblDbSsl = new System.Windows.Forms.Label();
            this.lblDbPort = new System.Windows.Forms.Label();
            this.tboxDbPort = new System.Windows.Forms.TextBox();
            this.gboxRecieve.SuspendLayout();
            this.gboxSend.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPopServer
            // 
            this.lblPopServer.AutoSize = true;
            this.lblPopServer.Location = new System.Drawing.Point(4, 14);
            this.lblPopServer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPopServer.Name = "lblPopServer";
            this.lblPopServer.Size = new System.Drawing.Size(90, 12);
            this.lblPopServer.TabIndex = 0;
            this.lblPopServer.Text = "POP3サーバー(&P):";
            // 
            // tboxPopServer
            // 
            this.tboxPopServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxPopServer.Location = new System.Drawing.Point(7, 29);
            this.tboxPopServer.Margin = new System.Windows.Forms.Padding(2);
            this.tboxPopServer.Name = "tboxPopServer";
            this.tboxPopServer.Size = new System.Drawing.Size(385, 19);
            this.tboxPopServer.TabIndex = 1;
            // 
            // tboxPopPort
            // 
            this.tboxPopPort.Location = new System.Drawing.Point(130, 50);
            this.tboxPopPort.Margin = new System.Windows.Forms.Padding(2);
            this.tboxPopPort.Name = "tboxPopPort";
            this.tboxPopPort.Size = new System.Drawing.Size(51, 19);
            this.tboxPopPort.TabIndex = 5;
            this.tboxPopPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPopPort
            // 
            this.lblPopPort.AutoSize = true;
            this.lblPopPort.Location = new System.Drawing.Point(78, 53);
            this.lblPopPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPopPort.Name = "lblPopPort";
            this.lblPopPort.Size = new System.Drawing.Size(50, 12);
            this.lblPopPort.TabIndex = 4;
            this.lblPopPort.Text = "ポート(&P):";
            // 
            // tboxUser
            // 
            this.tboxUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxUser.Location = new System.Drawing.Point(7, 90);
            this.tboxUser.Margin = new System.Windows.Forms.Padding(2);
            this.tboxUser.Name = "tboxUser";
            this.tboxUser.Size = new System.Drawing.Size(385, 19);
            this.tboxUser.TabIndex = 7;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(4, 75);
            this.lblUser.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(75, 12);
            this.lblUser.TabIndex = 6;
            this.lblUser.Text = "ユーザー名(&U):";
            // 
            // tboxPassword
            // 
            this.tboxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxPassword.Location = new System.Drawing.Point(7, 124);
            this.tboxPassword.Margin = new System.Windows.Forms.Padding(2);
            this.tboxPassword.Name = "tboxPassword";
            this.tboxPassword.Size = new System.Drawing.Size(385, 19);
            this.tboxPassword.TabIndex = 9;
            this.tboxPassword.UseSystemPasswordChar = true;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(4, 110);
            this.lblPassword.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(69, 12);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "パスワード(&P):";
            // 
            // tboxRecieveAddress
            // 
            this.tboxRecieveAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxRecieveAddress.Location = new System.Drawing.Point(7, 158);
            this.tboxRecieveAddress.Margin = new System.Windows.Forms.Padding(2);
            this.tboxRecieveAddress.Name = "tboxRecieveAddress";
            this.tboxRecieveAddress.Size = new System.Drawing.Size(385, 19);
            this.tboxRecieveAddress.TabIndex = 11;
            // 
            // lblRecieveAddress
            // 
            this.lblRecieveAddress.AutoSize = true;
            this.lblRecieveAddress.Location = new System.Drawing.Point(4, 144);
            this.lblRecieveAddress.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRecieveAddress.Name = "lblRecieveAddress";
            this.lblRecieveAddress.Size = new System.Drawing.Size(111, 12);
            this.lblRecieveAddress.TabIndex = 10;
            this.lblRecieveAddress.Text = "受信メールアドレス(&R):";
            // 
            // tboxSmtpServer
            // 
            this.tboxSmtpServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxSmtpServer.Location = new System.Drawing.Point(7, 32);
            this.tboxSmtpServer.Margin = new System.Windows.Forms.Padding(2);
            this.tboxSmtpServer.Name = "tboxSmtpServer";
            this.tboxSmtpServer.Size = new System.Drawing.Size(385, 19);
            this.tboxSmtpServer.TabIndex = 1;
            // 
            // lblSmtpServer
            // 
            this.lblSmtpServer.AutoSize = true;
            this.lblSmtpServer.Location = new System.Drawing.Point(4, 18);
            this.lblSmtpServer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSmtpServer.Name = "lblSmtpServer";
            this.lblSmtpServer.Size = new System.Drawing.Size(92, 12);
            this.lblSmtpServer.TabIndex = 0;
            this.lblSmtpServer.Text = "SMTPサーバー(&S):";
            // 
            // lblSmtpSsl
            // 
            this.lblSmtpSsl.AutoSize = true;
            this.lblSmtpSsl.Location = new System.Drawing.Point(4, 56);
            this.lblSmtpSsl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSmtpSsl.Name = "lblSmtpSsl";
            this.lblSmtpSsl.Size = new System.Drawing.Size(42, 12);
            this.lblSmtpSsl.TabIndex = 2;
            this.lblSmtpSsl.Text = "SSL(&S):";
            // 
            // tboxSmtpPort
            // 
            this.tboxSmtpPort.Location = new System.Drawing.Point(130, 56);
            this.tboxSmtpPort.Margin = new System.Windows.Forms.Padding(2);
            this.tboxSmtpPort.Name = "tboxSmtpPort";
            this.tboxSmtpPort.Size = new System.Drawing.Size(51, 19);
            this.tboxSmtpPort.TabIndex = 5;
            this.tboxSmtpPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblSmtpPort
            // 
            this.lblSmtpPort.AutoSize = true;
            this.lblSmtpPort.Location = new System.Drawing.Point(78, 58);
            this.lblSmtpPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSmtpPort.Name = "lblSmtpPort";
            this.lblSmtpPort.Size = new System.Drawing.Size(50, 12);
            this.lblSmtpPort.TabIndex = 4;
            this.lblSmtpPort.Text = "ポート(&P):";
            // 
            // tboxRecieveTimeSpan
            // 
            this.tboxRecieveTimeSpan.Location = new System.Drawing.Point(10, 196);
            this.tboxRecieveTimeSpan.Margin = new System.Windows.Forms.Padding(2);
            this.tboxRecieveTimeSpan.Name = "tboxRecieveTimeSpan";
            this.tboxRecieveTimeSpan.Size = new System.Drawing.Size(40, 19);
            this.tboxRecieveTimeSpan.TabIndex = 13;
            this.tboxRecieveTimeSpan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblRecieveSpan
            // 
            this.lblRecieveSpan.AutoSize = true;
            this.lblRecieveSpan.Location = new System.Drawing.Point(8, 182);
            this.lblRecieveSpan.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRecieveSpan.Name = "lblRecieveSpan";
            this.lblRecieveSpan.Size = new System.Drawing.Size(70, 12);
            this.lblRecieveSpan.TabIndex = 12;
            this.lblRecieveSpan.Text = "受信周期(&T):";
            // 
            // tboxRecieveCheckHour
            // 
            this.tboxRecieveCheckHour.Location = new System.Drawing.Point(10, 238);
            this.tboxRecieveCheckHour.Margin = new System.Windows.Forms.Padding(2);
            this.tboxRecieveCheckHour.Name = "tboxRecieveCheckHour";
            this.tboxRecieveCheckHour.Size = new System.Drawing.Size(40, 19);
            this.tboxRecieveCheckHour.TabIndex = 16;
            this.tboxRecieveCheckHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblCheckNotYetRecive
            // 
            this.lblCheckNotYetRecive.AutoSize = true;
            this.lblCheckNotYetRecive.Location = new System.Drawing.Point(8, 224);
            this.lblCheckNotYetRecive.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCheckNotYetRecive.Name = "lblCheckNotYetRecive";
            this.lblCheckNotYetRecive.Size = new System.Drawing.Size(126, 12);
            this.lblCheckNotYetRecive.TabIndex = 15;
            this.lblCheckNotYetRecive.Text = "日報未着チェック時間(&C):";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.AutoSize = true;
            this.btnSave.Location = new System.Drawing.Point(256, 525);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(74, 25);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(332, 525);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblPopSsl
            // 
            this.lblPopSsl.AutoSize = true;
            this.lblPopSsl.Location = new System.Drawing.Point(4, 53);
            this.lblPopSsl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPopSsl.Name = "lblPopSsl";
            this.lblPopSsl.Size = new System.Drawing.Size(42, 12);
            this.lblPopSsl.TabIndex = 2;
            this.lblPopSsl.Text = "SSL(&S):";
            // 
            // chboxPopSsl
            // 
            this.chboxPopSsl.AutoSize = true;
            this.chboxPopSsl.Location = new System.Drawing.Point(50, 53);
            this.chboxPopSsl.Margin = new System.Windows.Forms.Padding(2);
            this.chboxPopSsl.Name = "chboxPopSsl";
            this.chboxPopSsl.Size = new System.Drawing.Size(15, 14);
            this.chboxPopSsl.TabIndex = 3;
            this.chboxPopSsl.UseVisualStyleBackColor = true;
            // 
            // chboxSmtpSsl
            // 
            this.chboxSmtpSsl.AutoSize = true;
            this.chboxSmtpSsl.Location = new System.Drawing.Point(46, 57);
            this.chboxSmtpSsl.Margin = new System.Windows.Forms.Padding(2);
            this.chboxSmtpSsl.Name = "chboxSmtpSsl";
            this.chboxSmtpSsl.Size = new System.Drawing.Size(15, 14);
            this.chboxSmtpSsl.TabIndex = 3;
            this.chboxSmtpSsl.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(53, 198);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 12);
            this.label1.TabIndex = 14;
            this.label1.Text = "分 (1 ～ 120)";
            // 
            // tboxRecieveCheckMinute
            // 
            this.tboxRecieveCheckMinute.Location = new System.Drawing.Point(74, 238);
            this.tboxRecieveCheckMinute.Margin = new System.Windows.Forms.Padding(2);
            this.tboxRecieveCheckMinute.Name = "tboxRecieveCheckMinute";
            this.tboxRecieveCheckMinute.Size = new System.Drawing.Size(40, 19);
            this.tboxRecieveCheckMinute.TabIndex = 18;
            this.tboxRecieveCheckMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(53, 241);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 17;
            this.label2.Text = "時";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(118, 241);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 19;
            this.label3.Text = "分";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(131, 241);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(109, 12);
            this.label4.TabIndex = 20;
            this.label4.Text = "(0時0分～23時59分)";
            // 
            // gboxRecieve
            // 
            this.gboxRecieve.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gboxRecieve.Controls.Add(this.lblPopServer);
            this.gboxRecieve.Controls.Add(this.label4);
            this.gboxRecieve.Controls.Add(this.tboxPopServer);
            this.gboxRecieve.Controls.Add(this.label3);
            this.gboxRecieve.Controls.Add(this.lblPopSsl);
            this.gboxRecieve.Controls.Add(this.label2);
            this.gboxRecieve.Controls.Add(this.lblPopPort);
            this.gboxRecieve.Controls.Add(this.tboxRecieveCheckMinute);
            this.gboxRecieve.Controls.Add(this.tboxPopPort);
            this.gboxRecieve.Controls.Add(this.label1);
            this.gboxRecieve.Controls.Add(this.lblUser);
            this.gboxRecieve.Controls.Add(this.tboxUser);
            this.gboxRecieve.Controls.Add(this.chboxPopSsl);
            this.gboxRecieve.Controls.Add(this.lblPassword);
            this.gboxRecieve.Controls.Add(this.tboxRecieveCheckHour);
            this.gboxRecieve.Controls.Add(this.tboxPassword);
            this.gboxRecieve.Controls.Add(this.lblCheckNotYetRecive);
            this.gboxRecieve.Controls.Add(this.lblRecieveAddress);
            this.gboxRecieve.Controls.Add(this.tboxRecieveTimeSpan);
            this.gboxRecieve.Controls.Add(this.tboxRecieveAddress);
            this.gboxRecieve.Controls.Add(this.lblRecieveSpan);
            this.gboxRecieve.Location = new System.Drawing.Point(9, 10);
            this.gboxRecieve.Margin = new System.Windows.Forms.Padding(2);
            this.gboxRecieve.Name = "gboxRecieve";
            this.gboxRecieve.Padding = new System.Windows.Forms.Padding(2);
            this.gboxRecieve.Size = new System.Drawing.Size(397, 265);
            this.gboxRecieve.TabIndex = 0;
            this.gboxRecieve.TabStop = false;
            this.gboxRecieve.Text = "受信";
            // 
            // gboxSend
            // 
            this.gboxSend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gboxSend.Controls.Add(this.lblSmtpServer);
            this.gboxSend.Controls.Add(this.tboxSmtpServer);
            this.gboxSend.Controls.Add(this.chboxSmtpSsl);
            this.gboxSend.Controls.Add(this.lblSmtpSsl);
            this.gboxSend.Controls.Add(this.lblSmtpPort);
            this.gboxSend.Controls.Add(this.tboxSmtpPort);
            this.gboxSend.Location = new System.Drawing.Point(9, 279);
            this.gboxSend.Margin = new System.Windows.Forms.Padding(2);
            this.gboxSend.Name = "gboxSend";
            this.gboxSend.Padding = new System.Windows.Forms.Padding(2);
            this.gboxSend.Size = new System.Drawing.Size(397, 83);
            this.gboxSend.TabIndex = 1;
            this.gboxSend.TabStop = false;
            this.gboxSend.Text = "送信";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lblDbUser);
            this.groupBox1.Controls.Add(this.tboxDbUser);
            this.groupBox1.Controls.Add(this.lblDbPassword);
            this.groupBox1.Controls.Add(this.tboxDbPassword);
            this.groupBox1.Controls.Add(this.lblDbServer);
            this.groupBox1.Controls.Add(this.tboxDbServer);
            this.groupBox1.Controls.Add(this.chboxDbSsl);
            this.groupBox1.Controls.Add(this.lblDbSsl);
            this.groupBox1.Controls.Add(this.lblDbPort);
            this.groupBox1.Controls.Add(this.tboxDbPort);
            this.groupBox1.Location = new System.Drawing.Point(9, 367);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(396, 154);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Postgresql";
            // 
            // lblDbUser
            // 
            this.lblDbUser.AutoSize = true;
            this.lblDbUser.Location = new System.Drawing.Point(4, 73);
            this.lblDbUser.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDbUser.Name = "lblDbUser";
            this.lblDbUser.Size = new System.Drawing.Size(75, 12);
            this.lblDbUser.TabIndex = 6;
            this.lblDbUser.Text = "ユーザー名(&U):";
            // 
            // tboxDbUser
            // 
            this.tboxDbUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxDbUser.Location = new System.Drawing.Point(7, 87);
            this.tboxDbUser.Margin = new System.Windows.Forms.Padding(2);
            this.tboxDbUser.Name = "tboxDbUser";
            this.tboxDbUser.Size = new System.Drawing.Size(385, 19);
            this.tboxDbUser.TabIndex = 7;
            this.tboxDbUser.Text = "postgres";
            // 
            // lblDbPassword
            // 
            this.lblDbPassword.AutoSize = true;
            this.lblDbPassword.Location = new System.Drawing.Point(4, 107);
            this.lblDbPassword.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDbPassword.Name = "lblDbPassword";
            this.lblDbPassword.Size = new System.Drawing.Size(69, 12);
            this.lblDbPassword.TabIndex = 8;
            this.lblDbPassword.Text = "パスワード(&P):";
            // 
            // tboxDbPassword
            // 
            this.tboxDbPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxDbPassword.Location = new System.Drawing.Point(7, 122);
            this.tboxDbPassword.Margin = new System.Windows.Forms.Padding(2);
            this.tboxDbPassword.Name = "tboxDbPassword";
            this.tboxDbPassword.Size = new System.Drawing.Size(385, 19);
            this.tboxDbPassword.TabIndex = 9;
            this.tboxDbPassword.UseSystemPasswordChar = true;
            // 
            // lblDbServer
            // 
            this.lblDbServer.AutoSize = true;
            this.lblDbServer.Location = new System.Drawing.Point(4, 18);
            this.lblDbServer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDbServer.Name = "lblDbServer";
            this.lblDbServer.Size = new System.Drawing.Size(63, 12);
            this.lblDbServer.TabIndex = 0;
            this.lblDbServer.Text = "サーバー(&D):";
            // 
            // tboxDbServer
            // 
            this.tboxDbServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tboxDbServer.Location = new System.Drawing.Point(7, 32);
            this.tboxDbServer.Margin = new System.Windows.Forms.Padding(2);
            this.tboxDbServer.Name = "tboxDbServer";
            this.tboxDbServer.Size = new System.Drawing.Size(384, 19);
            this.tboxDbServer.TabIndex = 1;
            this.tboxDbServer.Text = "localhost";
            // 
            // chboxDbSsl
            // 
            this.chboxDbSsl.AutoSize = true;
            this.chboxDbSsl.Location = new System.Drawing.Point(46, 57);
            this.chboxDbSsl.Margin = new System.Windows.Forms.Padding(2);
            this.chboxDbSsl.Name = "chboxDbSsl";
            this.chboxDbSsl.Size = new System.Drawing.Size(15, 14);
            this.chboxDbSsl.TabIndex = 3;
            this.chboxDbSsl.UseVisualStyleBackColor = true;
            // 
            // lblDbSsl
            // 
            this.lblDbSsl.AutoSize = true;
            this.lblDbSsl.Location = new System.Drawing.Point(4, 56);
            this.lblDbSsl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDbSsl.Name = "lblDbSsl";
            this.lblDbSsl.Size = new System.Drawing.Size(42, 12);
            this.lblDbSsl.TabIndex = 2;
            this.lblDbSsl.Text = "SSL(&S):";
            // 
            // lblDbPort
            // 
            this.lblDbPort.AutoSize = true;
            this.lblDbPort.Location = new System.Drawing.Point(78, 58);
            this.lblDbPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDbPort.Name = "lblDbPort";
            this.lblDbPort.Size = new System.Drawing.Size(50, 12);
            this.lblDbPort.TabIndex = 4;
            this.lblDbPort.Text = "ポート(&P):";
            // 
            // tboxDbPort
            // 
            this.tboxDbPort.Location = new System.Drawing.Point(130, 56);
            this.tboxDbPort.Margin = new System.Windows.Forms.Padding(2);
            this.tboxDbPort.Name = "tboxDbPort";
            this.tboxDbPort.Size = new System.Drawing.Size(51, 19);
            this.tboxDbPort.TabIndex = 5;
            this.tboxDbPort.Text = "5432";
            this.tboxDbPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // DlgConnectionConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(414, 559);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gboxSend);
            this.Controls.Add(this.gboxRecieve);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimizeBox = false;
            this.Name = "DlgConnectionConf";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "通信設定";
            this.Load += new System.EventHandler(this.DlgConnectionConf_Load);
            this.gboxRecieve.ResumeLayout(false);
            this.gboxRecieve.PerformLayout();
            this.gboxSend.ResumeLayout(false);
            this.gboxSend.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPopServer;
        private System.Windows.Forms.TextBox tboxPopServer;
        private System.Windows.Forms.TextBox tboxPopPort;
        private System.Windows.Forms.Label lblPopPort;
        private System.Windows.Forms.TextBox tboxUser;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox tboxPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox tboxRecieveAddress;
        private System.Windows.Forms.Label lblRecieveAddress;
        private System.Windows.Forms.TextBox tboxSmtpServer;
        private System.Windows.Forms.Label lblSmtpServer;
        private System.Windows.Forms.Label lblSmtpSsl;
        private System.Windows.Forms.TextBox tboxSmtpPort;
        private System.Windows.Forms.Label lblSmtpPort;
        private System.Windows.Forms.TextBox tboxRecieveTimeSpan;
        private System.Windows.Forms.Label lblRecieveSpan;
        private System.Windows.Forms.TextBox tboxRecieveCheckHour;
        private System.Windows.Forms.Label lblCheckNotYetRecive;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPopSsl;
        private System.Windows.Forms.CheckBox chboxPopSsl;
        private System.Windows.Forms.CheckBox chboxSmtpSsl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tboxRecieveCheckMinute;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gboxRecieve;
        private System.Windows.Forms.GroupBox gboxSend;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblDbUser;
        private System.Windows.Forms.TextBox tboxDbUser;
        private System.Windows.Forms.Label lblDbPassword;
        private System.Windows.Forms.TextBox tboxDbPassword;
        private System.Windows.Forms.Label lblDbServer;
        private System.Windows.Forms.TextBox tboxDbServer;
        private System.Windows.Forms.CheckBox chboxDbSsl;
        private System.Windows.Forms.Label lblDbSsl;
        private System.Windows.Forms.Label lblDbPort;
        private System.Windows.Forms.TextBox tboxDbPort;
    }
}
