namespace CyriNiaReportClient
{
    partial class FormSetting
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_SmtpHost = new System.Windows.Forms.Label();
            this.textBox_SmtpHost = new System.Windows.Forms.TextBox();
            this.label_SmtpPort = new System.Windows.Forms.Label();
            this.textBox_SmtpPort = new System.Windows.Forms.TextBox();
            this.label_UserName = new System.Windows.Forms.Label();
            this.textBox_UserName = new System.Windows.Forms.TextBox();
            this.label_UserPass = new System.Windows.Forms.Label();
            this.textBox_UserPass = new System.Windows.Forms.TextBox();
            this.label_MailAddress = new System.Windows.Forms.Label();
            this.textBox_MailAddress = new System.Windows.Forms.TextBox();
            this.label_SendTO = new System.Windows.Forms.Label();
            this.textBox_SendTO = new System.Windows.Forms.TextBox();
            this.checkBox_SSL = new System.Windows.Forms.CheckBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_SmtpHost
            // 
            this.label_SmtpHost.AutoSize = true;
            this.label_SmtpHost.Location = new System.Drawing.Point(12, 18);
            this.label_SmtpHost.Name = "label_SmtpHost";
            this.label_SmtpHost.Size = new System.Drawing.Size(100, 12);
            this.label_SmtpHost.TabIndex = 0;
            this.label_SmtpHost.Text = "SMTPホスト名";
            // 
            // textBox_SmtpHost
            // 
            this.textBox_SmtpHost.Location = new System.Drawing.Point(130, 15);
            this.textBox_SmtpHost.Name = "textBox_SmtpHost";
            this.textBox_SmtpHost.Size = new System.Drawing.Size(220, 19);
            this.textBox_SmtpHost.TabIndex = 1;
            // 
            // label_SmtpPort
            // 
            this.label_SmtpPort.AutoSize = true;
            this.label_SmtpPort.Location = new System.Drawing.Point(12, 46);
            this.label_SmtpPort.Name = "label_SmtpPort";
            this.label_SmtpPort.Size = new System.Drawing.Size(100, 12);
            this.label_SmtpPort.TabIndex = 2;
            this.label_SmtpPort.Text = "SMTPポート番号";
            // 
            // textBox_SmtpPort
            // 
            this.textBox_SmtpPort.Location = new System.Drawing.Point(130, 43);
            this.textBox_SmtpPort.Name = "textBox_SmtpPort";
            this.textBox_SmtpPort.Size = new System.Drawing.Size(80, 19);
            this.textBox_SmtpPort.TabIndex = 3;
            // 
            // label_UserName
            // 
            this.label_UserName.AutoSize = true;
            this.label_UserName.Location = new System.Drawing.Point(12, 74);
            this.label_UserName.Name = "label_UserName";
            this.label_UserName.Size = new System.Drawing.Size(100, 12);
            this.label_UserName.TabIndex = 4;
            this.label_UserName.Text = "ユーザーID";
            // 
            // textBox_UserName
            // 
            this.textBox_UserName.Location = new System.Drawing.Point(130, 71);
            this.textBox_UserName.Name = "textBox_UserName";
            this.textBox_UserName.Size = new System.Drawing.Size(220, 19);
            this.textBox_UserName.TabIndex = 5;
            // 
            // label_UserPass
            // 
            this.label_UserPass.AutoSize = true;
            this.label_UserPass.Location = new System.Drawing.Point(12, 102);
            this.label_UserPass.Name = "label_UserPass";
            this.label_UserPass.Size = new System.Drawing.Size(100, 12);
            this.label_UserPass.TabIndex = 6;
            this.label_UserPass.Text = "パスワード";
            // 
            // textBox_UserPass
            // 
            this.textBox_UserPass.Location = new System.Drawing.Point(130, 99);
            this.textBox_UserPass.Name = "textBox_UserPass";
            this.textBox_UserPass.PasswordChar = '*';
            this.textBox_UserPass.Size = new System.Drawing.Size(220, 19);
            this.textBox_UserPass.TabIndex = 7;
            // 
            // label_MailAddress
            // 
            this.label_MailAddress.AutoSize = true;
            this.label_MailAddress.Location = new System.Drawing.Point(12, 130);
            this.label_MailAddress.Name = "label_MailAddress";
            this.label_MailAddress.Size = new System.Drawing.Size(100, 12);
            this.label_MailAddress.TabIndex = 8;
            this.label_MailAddress.Text = "自メールアドレス";
            // 
            // textBox_MailAddress
            // 
            this.textBox_MailAddress.Location = new System.Drawing.Point(130, 127);
            this.textBox_MailAddress.Name = "textBox_MailAddress";
            this.textBox_MailAddress.Size = new System.Drawing.Size(220, 19);
            this.textBox_MailAddress.TabIndex = 9;
            // 
            // label_SendTO
            // 
            this.label_SendTO.AutoSize = true;
            this.label_SendTO.Location = new System.Drawing.Point(12, 158);
            this.label_SendTO.Name = "label_SendTO";
            this.label_SendTO.Size = new System.Drawing.Size(100, 12);
            this.label_SendTO.TabIndex = 10;
            this.label_SendTO.Text = "送信先メールアドレス";
            // 
            // textBox_SendTO
            // 
            this.textBox_SendTO.Location = new System.Drawing.Point(130, 155);
            this.textBox_SendTO.Name = "textBox_SendTO";
            this.textBox_SendTO.Size = new System.Drawing.Size(220, 19);
            this.textBox_SendTO.TabIndex = 11;
            // 
            // checkBox_SSL
            // 
            this.checkBox_SSL.AutoSize = true;
            this.checkBox_SSL.Location = new System.Drawing.Point(130, 183);
            this.checkBox_SSL.Name = "checkBox_SSL";
            this.checkBox_SSL.Size = new System.Drawing.Size(42, 16);
            this.checkBox_SSL.TabIndex = 12;
            this.checkBox_SSL.Text = "SSL";
            this.checkBox_SSL.UseVisualStyleBackColor = true;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(194, 215);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 13;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(275, 215);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 14;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // FormSetting
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(364, 250);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.checkBox_SSL);
            this.Controls.Add(this.textBox_SendTO);
            this.Controls.Add(this.label_SendTO);
            this.Controls.Add(this.textBox_MailAddress);
            this.Controls.Add(this.label_MailAddress);
            this.Controls.Add(this.textBox_UserPass);
            this.Controls.Add(this.label_UserPass);
            this.Controls.Add(this.textBox_UserName);
            this.Controls.Add(this.label_UserName);
            this.Controls.Add(this.textBox_SmtpPort);
            this.Controls.Add(this.label_SmtpPort);
            this.Controls.Add(this.textBox_SmtpHost);
            this.Controls.Add(this.label_SmtpHost);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "メールクライアント設定";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_SmtpHost;
        private System.Windows.Forms.TextBox textBox_SmtpHost;
        private System.Windows.Forms.Label label_SmtpPort;
        private System.Windows.Forms.TextBox textBox_SmtpPort;
        private System.Windows.Forms.Label label_UserName;
        private System.Windows.Forms.TextBox textBox_UserName;
        private System.Windows.Forms.Label label_UserPass;
        private System.Windows.Forms.TextBox textBox_UserPass;
        private System.Windows.Forms.Label label_MailAddress;
        private System.Windows.Forms.TextBox textBox_MailAddress;
        private System.Windows.Forms.Label label_SendTO;
        private System.Windows.Forms.TextBox textBox_SendTO;
        private System.Windows.Forms.CheckBox checkBox_SSL;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
