/*
 * Loads the saved mail and PostgreSQL connection settings into the dialog, checks the user's
 * edits, tests every connection on a background worker, and writes the settings only when all
 * tests pass. The load handler reads MailConf and PostgresConf from SharedData.SavePath and falls
 * back to default ports when a read does not return normal. btnSave_Click runs CheckData first,
 * bundles the fields into a ConnectionConf, and hands it to ProgressForm, which runs
 * ProgressDialog_DoWork. The string that comes back decides whether a warning is shown or the
 * settings are written and the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyriNiaReportLib;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.Threading;

namespace CyriNiaReportConnect
{
    public partial class DlgConnectionConf : Form
    {
        /// <summary>
        /// Default port strings shown when no mail or database settings could be read from the save
        /// path.
        /// </summary>
        private static readonly string c_def_pop_port = "110";
        private static readonly string c_def_smtp_port = "25";
        private static readonly string c_def_postgres_port = "5432";
        public DlgConnectionConf()
        {
            InitializeComponent();
        }

        private void DlgConnectionConf_Load(object sender, EventArgs e)
        {
            MailConf conf = new MailConf();
            // Any return value other than Define.Return.normal counts as no saved mail settings,
            // so the else branch fills in only the defaults.
            Define.Return rt = conf.Read(SharedData.SavePath);
            if (rt == Define.Return.normal)
            {
                tboxPopServer.Text = conf.PopServer;
                chboxPopSsl.Checked = conf.PopSsl;
                tboxPopPort.Text = Convert.ToString(conf.PopPort);
                tboxUser.Text = conf.User;
                tboxPassword.Text = conf.Password;
                tboxRecieveAddress.Text = conf.RecieveAddress;
                tboxRecieveTimeSpan.Text = Convert.ToString(conf.RecieveTimeSpan);
                tboxRecieveCheckHour.Text = Convert.ToString(conf.CheckHour);
                tboxRecieveCheckMinute.Text = Convert.ToString(conf.CheckMinute);
                tboxSmtpServer.Text = conf.SmtpServer;
                chboxSmtpSsl.Checked = conf.SmtpSsl;
                tboxSmtpPort.Text = Convert.ToString(conf.SmtpPort);
            }
            else
            {
                // Only the two ports get values here; the other mail fields keep the empty text
                // set by InitializeComponent.
                tboxPopPort.Text = c_def_pop_port;
                tboxSmtpPort.Text = c_def_smtp_port;
            }
            // The database settings are read and checked on their own, so a failed mail read does
            // not stop these fields from being filled, and the reverse is also true.
            PostgresConf dbconf = new PostgresConf();
            rt = dbconf.Read(SharedData.SavePath);
            if (rt == Define.Return.normal)
            {
                tboxDbServer.Text = dbconf.Server;
                chboxDbSsl.Checked = dbconf.Ssl;
                tboxDbPort.Text = Convert.ToString(dbconf.Port);
                tboxDbUser.Text = dbconf.User;
                tboxDbPassword.Text = dbconf.Password;
            }
            else
            {
                tboxDbPort.Text = c_def_postgres_port;
                // These values overwrite the designer's text, so the server shows "LocalHost"
                // rather than the designer's "localhost" when nothing was read.
                tboxDbServer.Text = "LocalHost";
                tboxDbUser.Text = "postgres";
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // CheckData shows its own message box when input is invalid, so a false result simply
            // leaves the dialog open with nothing built or tested.
            if (CheckData())
            {
                MailConf mailconf = new MailConf(
                  tboxPopServer.Text, chboxPopSsl.Checked, tboxPopPort.Text, tboxUser.Text, tboxPassword.Text,
                  tboxRecieveAddress.Text, tboxRecieveTimeSpan.Text, tboxRecieveCheckHour.Text, tboxRecieveCheckMinute.Text,
                  tboxSmtpServer.Text, chboxSmtpSsl.Checked, tboxSmtpPort.Text);
                PostgresConf dbconf = new PostgresConf(
                  tboxDbServer.Text, chboxDbSsl.Checked, tboxDbPort.Text, tboxDbUser.Text, tboxDbPassword.Text);
                // One object carries both configurations, because the worker receives a single
                // argument and the same object is later written with conf.Write.
                ConnectionConf conf = new ConnectionConf(mailconf, dbconf);
                string msg = "";

                // ShowDialog blocks until the worker finishes, and Result holds whatever
                // ProgressDialog_DoWork put in e.Result.
                ProgressForm prog = new ProgressForm("認証の確認",
                  new DoWorkEventHandler(ProgressDialog_DoWork), conf);
                prog.ShowDialog(this);
                // An empty string means the POP, SMTP and database checks all passed; otherwise it
                // holds one line per failed check.
                msg = (string)prog.Result;
                prog.Dispose();

                // When a test fails, the warning is shown and the dialog stays open so the user
                // can correct the values, and nothing is written.
                if (msg != "")
                {
                    MessageBox.Show(msg, Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    //ファイルサーチプログラムによる強制終了を禁じます。
                    Program.ForbidKillByResidentProgram();
                    //保存します。
                    bool bret = conf.Write(SharedData.SavePath);
                    // A failed write is reported, but the dialog still re-permits termination and
                    // closes afterwards.
                    if (bret != true)
                    {
                        msg = "通信設定を保存することができませんでした。\n";
                        MessageBox.Show(msg, Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    //ファイルサーチプログラムによる強制終了を許可します。
                    Program.PermitKillByResidentProgram();

                    //閉じます。
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread and reads only the ConnectionConf argument, not the
        /// controls. It reports progress at 0, 33, 66 and 100 and appends a line to msg for each
        /// check that fails.
        /// </summary>
        private void ProgressDialog_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bgworker = (BackgroundWorker)sender;
            string msg = "";

            // The "as" cast yields null when the argument is missing or of another type, which
            // leads to the fallback message below.
            ConnectionConf conf = e.Argument as ConnectionConf;
            if (conf != null)
            {
                //POPの認証を確認
                bgworker.ReportProgress(0, "メール受信の認証テスト中(1/3)");
                if (MngrPop.ConnectionCheck(conf.MailConf) == false)
                {
                    msg += "メール受信の認証に失敗しました。\n";
                }
                //SMTPの認証を確認
                bgworker.ReportProgress(33, "メール送信の認証テスト中(2/3)");
                // The SMTP check returns an int: 2 and 1 each add a distinct failure message, and
                // any other value adds nothing.
                int ret = MngrSmtp.ConnectionCheck(conf.MailConf);
                if (ret == 2)
                {
                    msg += "メール送信の認証に失敗しました。\n";
                }
                else if (ret == 1)
                {
                    msg += "メール送信の認証に失敗しました。\n指定の受信メールアドレスを設定したところエラーが起きました。\n";
                }
                //DBの認証を確認
                bgworker.ReportProgress(66, "データベースの認証テスト中(3/3)");
                if (MngrDb.ConnectionCheck(conf.DbConf) == false)
                {
                    msg += "データベースの認証に失敗しました。\n";
                }
                // The last report reuses the step-3 text and only moves the bar to 100.
                bgworker.ReportProgress(100, "データベースの認証テスト中(3/3)");

                //表示を終わります。
                Thread.Sleep(800);
            }
            else
            {
                msg = "通信データが正しく渡されませんでした。";
            }
            // btnSave_Click reads this string back through prog.Result.
            e.Result = msg;
        }

        /// <summary>
        /// The handler is empty. The button's DialogResult is Cancel and it is the form's
        /// CancelButton, so clicking it or pressing Esc closes the dialog without saving.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Trims every field and writes the trimmed text back into its box, so later steps see the
        /// same values. All problems go into one message, so the user sees every error at once.
        /// Returns false when that message is not empty.
        /// </summary>
        private bool CheckData()
        {
            Match mt = null;
            int value = 0;
            string msg = "";

            //POP3 Server
            tboxPopServer.Text = tboxPopServer.Text.Trim();
            if (tboxPopServer.Text == "")
            {
                msg += "'POP3サーバー'を入力してください。\n";
            }
            //POP3 Port
            tboxPopPort.Text = tboxPopPort.Text.Trim();
            if (tboxPopPort.Text != "")
            {
                try
                {
                    value = int.Parse(tboxPopPort.Text);
                    // Ports are accepted from 0 to 65535 inclusive. For example, "70000" parses
                    // but fails this test, while "abc" makes int.Parse throw and lands in the
                    // catch.
                    if (value < 0 || 65535 < value)
                    {
                        msg += "POP3 'ポート'の値が有効範囲外です。\n";
                    }
                }
                catch (Exception) { msg += "POP3 'ポート'の値が不正です。\n"; }
            }
            else { msg += "POP3 'ポート'を入力してください。\n"; }
            //User
            tboxUser.Text = tboxUser.Text.Trim();
            if (tboxUser.Text == "")
            {
                msg += "受信'ユーザー名'を入力してください。\n";
            }
            //Password
            tboxPassword.Text = tboxPassword.Text.Trim();
            if (tboxPassword.Text != "")
            {
                // The password is tested against Define.Regex.Password wrapped in a capture group.
                mt = Regex.Match(tboxPassword.Text, "(" + Define.Regex.Password + ")");
                if (!mt.Success)
                {
                    msg += "受信'パスワード'に不正な値が入っています。\n" +
                      "(使用可能文字 英数字 ! # $ % & ( ) = ~ | { } + < >)\n";
                }
            }
            else { msg += "受信'パスワード'を入力してください。\n"; }
            //Recieve Address
            tboxRecieveAddress.Text = tboxRecieveAddress.Text.Trim();
            if (tboxRecieveAddress.Text != "")
            {
                // The address is matched against Define.Regex.MailAddress; an empty field gets its
                // own message instead.
                mt = Regex.Match(tboxRecieveAddress.Text, Define.Regex.MailAddress);
                if (!mt.Success)
                {
                    msg += "'受信メールアドレス'のフォーマットが不正です。\n";
                }
            }
            else { msg += "'受信メールアドレス'を入力してください。\n"; }
            //RecieveTimeSpan
            tboxRecieveTimeSpan.Text = tboxRecieveTimeSpan.Text.Trim();
            if (tboxRecieveTimeSpan.Text != "")
            {
                try
                {
                    value = Convert.ToInt32(tboxRecieveTimeSpan.Text);
                    // Accepts 1 to 120 minutes, so "0" and "121" are rejected; Convert.ToInt32
                    // throws on non-numeric text, and the catch reports it as invalid.
                    if (value < 1 || 120 < value)
                    {
                        msg += "'受信周期'の値が範囲を超えています。(0～120)\n";
                    }
                }
                catch (Exception) { msg += "'受信周期'の値が不正です。\n"; }
            }
            else { msg += "'受信周期'を入力してください。\n"; }
            //RecieveCheck'Hour'
            tboxRecieveCheckHour.Text = tboxRecieveCheckHour.Text.Trim();
            if (tboxRecieveCheckHour.Text != "")
            {
                try
                {
                    value = Convert.ToInt32(tboxRecieveCheckHour.Text);
                    // Hours run from 0 to 23 and, with the minute check below (0 to 59), cover
                    // 0:00 through 23:59.
                    if (value < 0 || 23 < value)
                    {
                        msg += "'日報未着チェック'の時間が範囲を超えています。(0～23)\n";
                    }
                }
                catch (Exception) { msg += "'日報未着チェック'の時間の値が不正です。\n"; }
            }
            else { msg += "'日報未着チェック'の時間を入力してください。\n"; }
            //RecieveCheck'Minute'
            tboxRecieveCheckMinute.Text = tboxRecieveCheckMinute.Text.Trim();
            if (tboxRecieveCheckMinute.Text != "")
            {
                try
                {
                    value = Convert.ToInt32(tboxRecieveCheckMinute.Text);
                    if (value < 0 || 59 < value)
                    {
                        msg += "'日報未着チェック'の分の値が範囲を超えています。(0～59)\n";
                    }
                }
                catch (Exception) { msg += "'日報未着チェック'の分の値が不正です。\n"; }
            }
            else { msg += "'日報未着チェック'の分の値を入力してください。\n"; }
            //SMTP Port
            tboxSmtpPort.Text = tboxSmtpPort.Text.Trim();
            if (tboxSmtpPort.Text != "")
            {
                try
                {
                    // The SMTP port uses the same 0 to 65535 range as the POP3 port.
                    value = int.Parse(tboxSmtpPort.Text);
                    if (value < 0 || 65535 < value)
                    {
                        msg += "SMTP'ポート'の値が有効範囲外です。\n";
                    }
                }
                catch (Exception) { msg += "SMTP'ポート'の値が不正です。\n"; }
            }
            else { msg += "SMTP'ポート'を入力してください。\n"; }


            //DbServer
            tboxDbServer.Text = tboxDbServer.Text.Trim();
            if (tboxDbServer.Text == "")
            {
                msg += "'DBサーバー'を入力してください。\n";
            }
            //DB Port
            tboxDbPort.Text = tboxDbPort.Text.Trim();
            if (tboxDbPort.Text != "")
            {
                try
                {
                    // The database port is validated the same way, with its own message prefix.
                    value = int.Parse(tboxDbPort.Text);
                    if (value < 0 || 65535 < value)
                    {
                        msg += "DB 'ポート'の値が有効範囲外です。\n";
                    }
                }
                catch (Exception) { msg += "DB 'ポート'の値が不正です。\n"; }
            }
            else { msg += "DB 'ポート'を入力してください。\n"; }
            //User
            tboxDbUser.Text = tboxDbUser.Text.Trim();
            if (tboxDbUser.Text == "")
            {
                msg += "DB'ユーザー名'を入力してください。\n";
            }
            //Password
            tboxDbPassword.Text = tboxDbPassword.Text.Trim();
            if (tboxDbPassword.Text != "")
            {
                // The database password is checked against the same pattern as the mail password.
                mt = Regex.Match(tboxDbPassword.Text, "(" + Define.Regex.Password + ")");
                if (!mt.Success)
                {
                    msg += "DB'パスワード'に不正な値が入っています。\n" +
                      "(使用可能文字 英数字 ! # $ % & ( ) = ~ | { } + < >)\n";
                }
            }
            else { msg += "DB'パスワード'を入力してください。\n"; }

            //メッセージボックスを出す
            bool ret = true;
            // A single box lists every collected error, and returning false stops btnSave_Click
            // from building or testing anything.
            if (msg != "")
            {
                MessageBox.Show(msg, "無効な入力", MessageBoxButtons.OK);
                ret = false;
            }
            return ret;
        }


    }//ClassEnd
}
