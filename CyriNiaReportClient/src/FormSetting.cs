/*
 * Edits the mail client settings in text boxes and a check box; the OK handler closes the dialog
 * only once the port parses, and CreateMailInfo then rebuilds the settings from the controls.
 */
using System;
using System.Windows.Forms;

using CyriNiaReportClient.Info;

namespace CyriNiaReportClient
{
    /// <summary>
    /// メールクライアント設定
    /// </summary>
    public partial class FormSetting : Form
    {
        public FormSetting(MailClientInfo info)
        {
            InitializeComponent();

            this.textBox_SmtpHost.Text = info.SmtpHost;
            this.textBox_SmtpPort.Text = info.SmtpPort.ToString();
            this.textBox_UserName.Text = info.UserName;
            this.textBox_UserPass.Text = info.UserPass;
            this.textBox_MailAddress.Text = info.MailAddress;
            this.textBox_SendTO.Text = info.SendTO;
            this.checkBox_SSL.Checked = info.SSL;
        }

        /// <summary>
        /// 入力内容から通知メール設定情報を作成
        /// </summary>
        public MailClientInfo CreateMailInfo()
        {
            // int.Parse throws on a non-integer port, so call this only after ShowDialog has
            // returned OK.
            return new MailClientInfo(this.textBox_SmtpHost.Text, int.Parse(this.textBox_SmtpPort.Text), this.textBox_UserName.Text,
                this.textBox_UserPass.Text, this.textBox_MailAddress.Text, this.textBox_SendTO.Text, this.checkBox_SSL.Checked);
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            int port = 0;
            // ポート番号が数値でなければ閉じない
            if (!int.TryParse(this.textBox_SmtpPort.Text, out port))
            {
                MessageBox.Show("SMTPポート番号が有効ではありません。");
                return;
            }
            // The OK button has no DialogResult of its own, so this line is what closes the
            // dialog; Enter also comes here through AcceptButton.
            this.DialogResult = DialogResult.OK;
        }
    }
}
