/*
 * Drives the CyriNiaReportConnect dialogs and main window through their non-public handlers,
 * reached with the Field and Call helpers from TestForms, against the local mail servers and a
 * database reset by TestDb. A WinForms timer started in the constructor polls the open forms every
 * 100 ms, copies the text of any message box into m_messages and closes it. This lets handlers
 * that show a message box return instead of blocking, and the tests then assert on exactly which
 * messages appeared. Forms are shown through Open so their Load runs before controls are read.
 * Tests share the SharedData save folder and delete its files first, so each one starts without
 * stored settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyriNiaReportConnect;
using CyriNiaReportLib;
using Xunit;
using static CyriNiaReport.Tests.TestForms;

namespace CyriNiaReport.Tests
{
    // CyriNiaReportConnect の画面をハンドラー経由で動かす (Xvfb 上)
    public class ConnectTests : IDisposable
    {
        // 表示された MessageBox の本文を集めて閉じる
        private readonly List<string> m_messages = new List<string>();
        /// <summary>
        /// Ticks only run while the message loop is pumped, by Open, Until or a modal message box's
        /// own loop, so a box is closed within about 100 ms of appearing.
        /// </summary>
        private readonly Timer m_closer = new Timer { Interval = 100 };

        public ConnectTests()
        {
            // Closes at most one message box per tick; break ends the enumeration as soon as Close
            // has changed the collection of open forms.
            m_closer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // The message box form is found by its type name, and its text is read from
                    // the non-public instance field msgbox_text by reflection.
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        m_messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.Close();
                        break;
                    }
                }
            };
            m_closer.Start();
        }

        /// <summary>
        /// Stops the timer, so no tick touches forms once this test instance is done.
        /// </summary>
        public void Dispose()
        {
            m_closer.Dispose();
        }

        private static T Open<T>(T form) where T : Form
        {
            // Show makes the form handle and runs Load synchronously; DoEvents then lets messages
            // queued during Load run before the test reads any control.
            form.Show();    // Load が走る
            Application.DoEvents();
            return form;
        }

        private static void SetText(Form form, string name, string text)
        {
            Field<Control>(form, name).Text = text;
        }

        // ローカルの dovecot / postfix / PostgreSQL を指す通信設定
        private static void FillLocalServers(DlgConnectionConf dlg, string db_password)
        {
            // Pairs of control field name and text that pass all three connection tests; only the
            // DB password comes from the caller, so a test can make the database login alone fail.
            string[,] values = {
                { "tboxPopServer", "127.0.0.1" }, { "tboxPopPort", "110" }, { "tboxUser", "report" }, { "tboxPassword", "report" },
                { "tboxRecieveAddress", "report@localhost" }, { "tboxRecieveTimeSpan", "5" }, { "tboxRecieveCheckHour", "17" },
                { "tboxRecieveCheckMinute", "30" }, { "tboxSmtpServer", "127.0.0.1" }, { "tboxSmtpPort", "25" },
                { "tboxDbServer", "127.0.0.1" }, { "tboxDbPort", "5432" }, { "tboxDbUser", "postgres" }, { "tboxDbPassword", db_password } };
            // GetLength(0) is the number of pairs, here 14.
            for (int i = 0; i < values.GetLength(0); i++)
            {
                SetText(dlg, values[i, 0], values[i, 1]);
            }
            // All three SSL boxes are cleared to match the plain ports 110, 25 and 5432 above.
            Field<CheckBox>(dlg, "chboxPopSsl").Checked = false;
            Field<CheckBox>(dlg, "chboxSmtpSsl").Checked = false;
            Field<CheckBox>(dlg, "chboxDbSsl").Checked = false;
        }

        private static string MailConfPath
        {
            // The file the dialog writes the mail settings to; tests delete it so they start with
            // no settings and can check that nothing was written.
            get { return Path.Combine(SharedData.SavePath, "mail_conf"); }
        }

        [Fact]
        public void ConnectionSettingsPassTheThreeTestsAreSavedAndShownAgain()
        {
            TestDb.Reset();
            // With both settings files gone, Load fills in defaults, which the port check below
            // depends on.
            File.Delete(MailConfPath);
            File.Delete(Path.Combine(SharedData.SavePath, "db_conf"));

            DlgConnectionConf dlg = Open(new DlgConnectionConf());
            Assert.Equal("110", Field<TextBox>(dlg, "tboxPopPort").Text);     // 設定が無ければ既定値
            FillLocalServers(dlg, "postgres");
            // On success the handler shows no message and closes the dialog itself, which the
            // IsDisposed check confirms.
            Call(dlg, "btnSave_Click");

            Assert.Empty(m_messages);
            Assert.True(dlg.IsDisposed);
            ConnectionConf conf = new ConnectionConf();
            // Reading the files back through ConnectionConf proves both were written and still
            // parse.
            Assert.True(conf.Read(SharedData.SavePath));
            Assert.Equal("report", conf.MailConf.Password);
            Assert.Equal("postgres", conf.DbConf.Password);
            // ユーザーとパスワードは DPAPI で暗号化して保存される
            Assert.DoesNotContain("postgres", File.ReadAllText(Path.Combine(SharedData.SavePath, "db_conf")));

            // A fresh dialog's Load reads the saved files back into the boxes, including the
            // decrypted DB password.
            dlg = Open(new DlgConnectionConf());
            Assert.Equal("127.0.0.1", Field<TextBox>(dlg, "tboxPopServer").Text);
            Assert.Equal("report@localhost", Field<TextBox>(dlg, "tboxRecieveAddress").Text);
            Assert.Equal("30", Field<TextBox>(dlg, "tboxRecieveCheckMinute").Text);
            Assert.Equal("postgres", Field<TextBox>(dlg, "tboxDbPassword").Text);
            dlg.Close();
        }

        [Fact]
        public void FailingConnectionTestsAreListedAndNothingIsSaved()
        {
            TestDb.Reset();
            File.Delete(MailConfPath);

            DlgConnectionConf dlg = Open(new DlgConnectionConf());
            // Both the POP password and the DB password are wrong, while SMTP stays valid.
            FillLocalServers(dlg, "wrong");
            SetText(dlg, "tboxPassword", "wrong");
            Call(dlg, "btnSave_Click");

            // The failures arrive in a single message box, one line each ending in \n, mail
            // receive first and database second; SMTP adds no line.
            Assert.Equal(new[] { "メール受信の認証に失敗しました。\nデータベースの認証に失敗しました。\n" }, m_messages);
            // A failed test saves nothing, and the dialog stays open for correction.
            Assert.False(File.Exists(MailConfPath));
            Assert.False(dlg.IsDisposed);
            dlg.Close();
        }

        /// <summary>
        /// Each row changes one field of the valid set; the expected text is the first line of the
        /// single message box, and a null message means CheckData must accept the value.
        /// </summary>
        [Theory]
        [InlineData("tboxPopServer", " ", "'POP3サーバー'を入力してください。")]
        [InlineData("tboxPopPort", "70000", "POP3 'ポート'の値が有効範囲外です。")]
        [InlineData("tboxPopPort", "99999999999", "POP3 'ポート'の値が不正です。")]
        [InlineData("tboxPassword", "パス", "受信'パスワード'に不正な値が入っています。")]
        [InlineData("tboxRecieveAddress", "report", "'受信メールアドレス'のフォーマットが不正です。")]
        [InlineData("tboxRecieveTimeSpan", "121", "'受信周期'の値が範囲を超えています。(0～120)")]
        [InlineData("tboxRecieveCheckHour", "24", "'日報未着チェック'の時間が範囲を超えています。(0～23)")]
        [InlineData("tboxRecieveCheckMinute", "x", "'日報未着チェック'の分の値が不正です。")]
        [InlineData("tboxSmtpPort", "", "SMTP'ポート'を入力してください。")]
        [InlineData("tboxDbUser", "", "DB'ユーザー名'を入力してください。")]
        [InlineData("tboxDbPassword", "", "DB'パスワード'を入力してください。")]
        [InlineData("tboxRecieveTimeSpan", " 120 ", null)]
        public void CheckDataRefusesEachBadFieldWithItsMessage(string field, string value, string message)
        {
            // The dialog is never shown, so CheckData runs without Load, on the values set just
            // below.
            DlgConnectionConf dlg = new DlgConnectionConf();
            FillLocalServers(dlg, "postgres");
            SetText(dlg, field, value);

            // Call with an empty argument array invokes the method and returns its result boxed as
            // object.
            bool ok = (bool)Call(dlg, "CheckData", new object[0]);

            // CheckData returns true exactly when no message is expected.
            Assert.Equal(message == null, ok);
            if (message == null)
            {
                Assert.Empty(m_messages);
                // The accepted value comes back trimmed, so CheckData writes the trimmed text back
                // into the box: " 120 " becomes "120", which is the top of the 0 to 120 range.
                Assert.Equal(value.Trim(), Field<TextBox>(dlg, field).Text);
            }
            else
            {
                // Only the first line is compared because the message box may hold further lines.
                Assert.Equal(message, Assert.Single(m_messages).Split('\n')[0]);
            }
            dlg.Dispose();
        }

        [Fact]
        public void MemberDialogSavesTheGridAndShowsItAgain()
        {
            PostgresConf conf = TestDb.Reset();

            DlgMemberConf dlg = Open(new DlgMemberConf(conf));
            DataGridView grid = Field<DataGridView>(dlg, "dgvMembers");
            // Rows are added with number 2 before number 1, so the reload below shows whether the
            // saved list comes back ordered by number.
            grid.Rows.Add("2", "鈴木", "pass02", "member2@localhost", "1", "");
            grid.Rows.Add("1", "山田", "pass01", "member1@localhost", "0", "メモ");
            Call(dlg, "btnSave_Click");

            Assert.Empty(m_messages);
            // count(*) is returned as a long, hence 2L.
            Assert.Equal(2L, TestDb.Scalar(conf, "SELECT count(*) FROM members;"));
            Assert.Equal("member1@localhost", TestDb.Scalar(conf, "SELECT address FROM members WHERE mem_num = 1;"));

            dlg = Open(new DlgMemberConf(conf));
            grid = Field<DataGridView>(dlg, "dgvMembers");
            Assert.Equal(3, grid.Rows.Count);   // 2 人と入力用の空行
            // Row 0 after reloading is member number 1, although it was entered second.
            Assert.Equal("山田", grid.Rows[0].Cells[1].Value);
            // The group column comes back as the integer 1, not the string that was typed.
            Assert.Equal(1, grid.Rows[1].Cells[4].Value);
            dlg.Close();
        }

        [Fact]
        public void MemberDialogRefusesANumberThatIsNotAnIntegerAndShowsDbErrors()
        {
            PostgresConf conf = TestDb.Reset();

            DlgMemberConf dlg = Open(new DlgMemberConf(conf));
            // "A1" is not an integer; the message counts rows from 1.
            Field<DataGridView>(dlg, "dgvMembers").Rows.Add("A1", "山田", "pass01", "member1@localhost", "0", "");
            Call(dlg, "btnSave_Click");

            Assert.Equal("1行目の'番号'と'グループ'には整数を入力してください。", Assert.Single(m_messages));
            // A refused row writes nothing to the members table, and the dialog stays open.
            Assert.Equal(0L, TestDb.Scalar(conf, "SELECT count(*) FROM members;"));
            Assert.False(dlg.IsDisposed);
            dlg.Close();

            // With a wrong DB password the dialog shows its error during Load; it is the second
            // message of this test, hence index 1.
            Open(new DlgMemberConf(new PostgresConf("127.0.0.1", false, "5432", "postgres", "wrong")));
            Assert.Equal("705:DB の認証に失敗しました。", m_messages[1]);
        }

        [Fact]
        public void DisplaySettingIsSavedAndShownAgain()
        {
            PostgresConf conf = TestDb.Reset();
            // 一覧に無い画像の種類が保存されていれば既定の種類を選ぶ
            new DisplaySetting().SetDb(conf, "", DisplaySetting.DefaultWorkNameArray, DisplaySetting.DefaultWorkShortNameArray, "tiff");

            DlgDisplaySetting dlg = Open(new DlgDisplaySetting(conf));
            // The stored "tiff" is not in the combo list, so the default image type is selected
            // instead.
            Assert.Equal(DisplaySetting.DefaultImageType, Field<ComboBox>(dlg, "combImageType").Text);
            SetText(dlg, "tboxCompanyName", "テスト商事");
            SetText(dlg, "tboxWork8Short", "調査");
            // Setting SelectedItem only works if "jpg" is one of the combo's items.
            Field<ComboBox>(dlg, "combImageType").SelectedItem = "jpg";
            Call(dlg, "btnSave_Click");

            Assert.Empty(m_messages);
            dlg = Open(new DlgDisplaySetting(conf));
            Assert.Equal("テスト商事", Field<TextBox>(dlg, "tboxCompanyName").Text);
            Assert.Equal("調査", Field<TextBox>(dlg, "tboxWork8Short").Text);
            Assert.Equal("jpg", Field<ComboBox>(dlg, "combImageType").Text);
            dlg.Close();
        }

        [Fact]
        public void AnyKeyIsRefusedAndNothingIsRegistered()
        {
            // Sets SharedData.SavePath before the id_setting path is built from it.
            SharedData.InitDirectoryPath();
            string id_file = Path.Combine(SharedData.SavePath, "id_setting");

            DlgUserIdAndNumConf dlg = Open(new DlgUserIdAndNumConf());
            SetText(dlg, "tboxUserId", "01-localhost");
            SetText(dlg, "tboxNumber", "1234-5678-9012");
            // Any id and number pair is refused with one message, and no id_setting file is
            // created.
            Call(dlg, "btnRegister_Click");

            Assert.Equal("ユーザーIDと製品番号が正しくありません。", Assert.Single(m_messages));
            Assert.False(File.Exists(id_file));
            dlg.Close();
        }

        // 管理者 (root) の画面: 接続ログを新しい順に表示し、mono-service のサービスを開始・停止する
        [Fact]
        public void MainWindowListsTheConnectionLogAndStartsAndStopsTheService()
        {
            // One member is stored, and the mail settings, the uids file and the connection log
            // are deleted, so the window starts with no settings and an empty log.
            PostgresConf db = TestDb.Reset();
            ListMemberConf members = new ListMemberConf();
            members.AddMember(new MemberConf(1, "山田", "pass01", "member1@localhost", 0, ""));
            members.SetMembersToDb(db);
            File.Delete(MailConfPath);
            File.Delete(Path.Combine(SharedData.SavePath, "uids"));
            File.Delete(Path.Combine(SharedData.SavePath, "connect"));
            ServiceTests.Pop("report", true);
            // Two seeded log records a minute apart, a receive and then a send.
            ConnectionLog.AppendRecord(SharedData.SavePath, new ConnectLogRecord(new DateTime(2026, 12, 1, 9, 0, 0), ConnectLogRecord.MessageType.recieve, "member1@localhost", "日報", "X001,Zpass01"));
            ConnectionLog.AppendRecord(SharedData.SavePath, new ConnectLogRecord(new DateTime(2026, 12, 1, 9, 1, 0), ConnectLogRecord.MessageType.send, "member1@localhost", "Re:日報", "登録が完了しました"));

            MainForm form = Open(new MainForm());
            ListView list = Field<ListView>(form, "listView");
            Button connect = Field<Button>(form, "btnConnect");
            // The list is newest first, so the later send record is row 0 and the receive body
            // shows in row 1, column 3.
            Assert.Equal(2, list.Items.Count);
            Assert.Equal("送信", list.Items[0].SubItems[1].Text);
            Assert.Equal("X001,Zpass01", list.Items[1].SubItems[3].Text);
            Assert.Equal("通信無し", Field<Label>(form, "lblConnectLamp").Text);
            // Waits until the connect button is enabled before pressing it.
            Until(() => connect.Enabled);

            // 通信設定が無ければ開始しない
            Call(form, "btnConnect_Click");
            // Without settings the button shows one message and starts nothing.
            Assert.Equal(new[] { "通信設定を行ってください。" }, m_messages);
            Until(() => connect.Enabled);

            // 通信設定を保存すると開始する。届いている日報は開始直後の受信で接続ログに載る
            DlgConnectionConf dlg = Open(new DlgConnectionConf());
            FillLocalServers(dlg, "postgres");
            Call(dlg, "btnSave_Click");
            // A report mail is sent before starting, so the first receive after start picks it up.
            ServiceTests.Send("日報", "X001,Zpass01\nR001,Y20261201\nW 見積,E1\nS1\n//\n");
            Call(form, "btnConnect_Click");
            // The lock file holds the process id of the started service; its /proc entry exists
            // only while that process runs.
            string pid = File.ReadAllText("/tmp/CyriNiaReportService.lock").Trim();
            Assert.True(Directory.Exists("/proc/" + pid));
            Assert.Equal("通信中", Field<Label>(form, "lblConnectLamp").Text);
            // The mail settings button is disabled while the service runs.
            Assert.False(Field<Button>(form, "btnMailConf").Enabled);
            Until(() => connect.Enabled);
            Assert.Equal("通信終了(&X)", connect.Text);
            // Two new records join the two seeded ones; being newest first, the new receive record
            // sits at index 1 under a newer record.
            Until(() => list.Items.Count == 4);
            Assert.Equal("受信", list.Items[1].SubItems[1].Text);

            Call(form, "btnConnect_Click");
            // A second press stops the service, so its process is gone.
            Assert.False(Directory.Exists("/proc/" + pid));
            Assert.Equal("通信無し", Field<Label>(form, "lblConnectLamp").Text);
            Until(() => connect.Enabled);
            Assert.Equal("通信開始(&S)", connect.Text);
            // Only the earlier "no settings" message was shown during the whole run.
            Assert.Single(m_messages);
            form.Close();
        }

        // 画面を動かしながら、条件が成り立つまで最大 60 秒待つ
        private static void Until(Func<bool> condition)
        {
            // At most 600 rounds of 100 ms, about 60 seconds; DoEvents keeps the message-box timer
            // and the form events running between checks.
            for (int i = 0; i < 600 && !condition(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            // The final check fails the test if the condition never came true.
            Assert.True(condition());
        }
    }
}
