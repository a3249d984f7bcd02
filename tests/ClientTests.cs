/*
 * Tests the client form FormMain. Each test starts it in its own temporary folder holding a copy
 * of the shipped WordSetting.xml. Controls are filled through Field, private handlers are run
 * through Call, and dialogs are handled through Modal, whose returned texts the tests compare. The
 * conversion tests check the mail body line by line, and one of them feeds the body to
 * DailyReport.ExtractData as the service does. The send test needs a mail server on the local
 * machine. The others check what is written to Config and Data and read back on the next start.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyriNiaReportClient;
using CyriNiaReportLib;
using MailKit.Net.Pop3;
using Xunit;
using static CyriNiaReport.Tests.TestForms;

namespace CyriNiaReport.Tests
{
    // FormMain を一時フォルダ (Config/WordSetting.xml と Data/ を置く) で起動し、ハンドラーを直接呼ぶ
    public class ClientTests : IDisposable
    {
        /// <summary>
        /// The headers that the shipped WordSetting.xml gives to the eight time columns after the
        /// three fixed grid columns. They are also the names typed in when that file is missing.
        /// </summary>
        static readonly string[] c_default_names = { "営業", "打合せ", "見積作成", "プログラム設計", "プログラム作成", "プログラム試験", "納品図面作成", "不具合・調査対応" };
        /// <summary>
        /// The shipped WordSetting.xml beside the client assembly. Each test edits only its copy,
        /// and the display test compares bytes with this original.
        /// </summary>
        static readonly string c_shipped = Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "Config", "WordSetting.xml");
        readonly string m_cwd = Environment.CurrentDirectory;
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a separate folder and
        /// none sees another's Config or Data files.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "client_" + Guid.NewGuid().ToString("N"));

        public ClientTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dir, "Config"));
            Directory.CreateDirectory(Path.Combine(m_dir, "Data"));
            File.Copy(c_shipped, Path.Combine(m_dir, "Config", "WordSetting.xml"));
            // The tests later read Config and Data by relative path, so the form's files land in
            // this folder only while it is the current directory.
            Environment.CurrentDirectory = m_dir;
        }

        public void Dispose()
        {
            // The current directory is restored before the folder is deleted, so no later code
            // keeps pointing into a folder that no longer exists.
            Environment.CurrentDirectory = m_cwd;
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Show and DoEvents come first so the form's loading finishes before the fields are set.
        /// Otherwise the saved settings loaded on show could replace these values.
        /// </summary>
        static FormMain Start(string id = "1", string pass = "pass01")
        {
            FormMain fm = new FormMain();
            fm.Show();
            Application.DoEvents();
            Field<RichTextBox>(fm, "textbox_UserID").Text = id;
            Field<RichTextBox>(fm, "textbox_UserPass").Text = pass;
            Field<DateTimePicker>(fm, "dateTimePicker_Data").Value = new DateTime(2026, 12, 1);
            return fm;
        }

        /// <summary>
        /// Ticks the row, then sets the values in pairs of column name and value: Row(grid, 0, "W",
        /// "件名A", "B", "1.5") sets W and B. The array must have an even length, or col_values[i +
        /// 1] goes out of range.
        /// </summary>
        static void Row(DataGridView grid, int row, params string[] col_values)
        {
            // Mono のチェックボックスはクリックで true を入れる
            grid.Rows[row].Cells["UseFlg"].Value = true;
            for (int i = 0; i < col_values.Length; i += 2)
            {
                grid.Rows[row].Cells[col_values[i]].Value = col_values[i + 1];
            }
        }

        static void Select(FormMain fm, int send_type, int type)
        {
            Field<ComboBox>(fm, "comboBox_SendType").SelectedIndex = send_type;
            Field<ComboBox>(fm, "comboBox_Type").SelectedIndex = type;
        }

        /// <summary>
        /// Drops carriage returns and trailing newlines, so the comparison holds whatever line
        /// ending the text box uses.
        /// </summary>
        static string[] Lines(FormMain fm)
        {
            return Field<RichTextBox>(fm, "textbox_Mail_Main").Text.Replace("\r", "").TrimEnd('\n').Split('\n');
        }

        [Fact]
        public void TwoTickedRowsConvertIntoABodyTheLibraryParses()
        {
            using (FormMain fm = Start())
            {
                DataGridView grid = Field<DataGridView>(fm, "dataGridView_Data");
                Assert.Equal(c_default_names, grid.Columns.Cast<DataGridViewColumn>().Skip(3).Select(c => c.HeaderText));
                Row(grid, 0, "W", "件名A", "M", "客先", "B", "1.5", "T", "2");
                Row(grid, 2, "W", "件名B", "A", "0.5", "F", "x");
                // Row 1 has a subject but is not ticked, so it must not appear in the body.
                grid.Rows[1].Cells["W"].Value = "未チェック";
                Field<RichTextBox>(fm, "textbox_Titledata").Text = "日報";

                Call(fm, "button_ADD_Click");

                string[] lines = Lines(fm);
                // User ID 1 becomes 001 after X, and the password follows Z. Times get two
                // decimals: 1.5 gives B1.50. F with "x" is not a number and is left out. S4 is the
                // total 1.5 + 2 + 0.5.
                Assert.Equal(new[] { "X001,Zpass01", "R001,Y20261201", "W 件名A,M 客先,B1.50,T2.00", "W 件名B,A0.50", "S4", "//" }, lines);
                Assert.Equal("日報", Field<RichTextBox>(fm, "textbox_Mail_Title").Text);

                // サービス (ParseMessage) と同じく R 行の後から DailyReport.ExtractData に読ませる
                StringReader sr = new StringReader(string.Join("\n", lines.Skip(2)));
                DailyReport dr = new DailyReport(1, new DateTime(2026, 12, 1), -1);
                string next = "", errors = "", warnings = "";
                bool sum_differs = true;
                int line_no = 2;
                Assert.Equal(0, dr.ExtractData(sr, ref next, ref sum_differs, ref line_no, ref errors, ref warnings));
                Assert.Equal("", errors + warnings);
                Assert.False(sum_differs);
                Assert.Equal(new[] { "件名A", "件名B" }, dr.Works.Select(w => w.Subject));
                Assert.Equal("客先", dr.Works[0].Memo);
                // In the shipped setting, B is the first time column and T the sixth, so 1.5 and 2
                // land at indexes 0 and 5. A is the second column, as the display test shows by
                // renaming it through row 1.
                Assert.Equal(new float[] { 1.5f, 0, 0, 0, 0, 2, 0, 0 }, dr.Works[0].WorkTimes);
                Assert.Equal(new float[] { 0, 0.5f, 0, 0, 0, 0, 0, 0 }, dr.Works[1].WorkTimes);
                fm.Close();
            }
        }

        [Fact]
        public void ReadRequestsUpdateAndDeleteConvertUnderOneHeader()
        {
            using (FormMain fm = Start())
            {
                Row(Field<DataGridView>(fm, "dataGridView_Data"), 0, "W", "件名A", "B", "8");
                Select(fm, 0, 1);
                Call(fm, "button_ADD_Click");
                // With these two combo choices, the header line ends in DEL, and the body still
                // carries the ticked row and its total.
                Assert.Equal(new[] { "X001,Zpass01,DEL", "R001,Y20261201", "W 件名A,B8.00", "S8", "//" }, Lines(fm));

                Call(fm, "button_Clear_Click");
                Select(fm, 1, 2);
                Call(fm, "button_ADD_Click");
                Select(fm, 2, 0);
                Call(fm, "button_ADD_Click");
                // After Clear, a conversion without ticked rows is accepted for these types. The
                // second conversion adds only an R block under the first header. The R number
                // keeps counting across Clear: 001, then 002 and 003.
                Assert.Equal(new[] { "X001,Zpass01,UPD", "R002,Y20261201", "//", "R003,Y20261201", "//" }, Lines(fm));
                fm.Close();
            }
        }

        [Fact]
        public void ConversionRefusesANonNumericUserIdAndABodyWithoutTickedRows()
        {
            using (FormMain fm = Start("abc"))
            {
                // The ID is checked before the rows, so "abc" is refused even though the grid is
                // empty.
                Assert.Equal(new[] { "ユーザーIDが有効ではありません。" }, Modal(() => Call(fm, "button_ADD_Click"), DialogResult.OK));
                Field<RichTextBox>(fm, "textbox_UserID").Text = "7";
                Assert.Equal(new[] { "有効行がありません。" }, Modal(() => Call(fm, "button_ADD_Click"), DialogResult.OK));
                // Neither refusal writes anything to the body.
                Assert.Equal("", Field<RichTextBox>(fm, "textbox_Mail_Main").Text);
                fm.Close();
            }
        }

        // メールクライアント設定の画面: ポート番号が数値でなければ閉じない
        static void FillClientSetting(Form f)
        {
            // The port x25 is not a number, so the first OK shows an error and keeps the dialog
            // open. The second OK, with 25, closes it. User name and password stay empty.
            string[] values = { "127.0.0.1", "x25", "", "", "member1@localhost", "report@localhost" };
            string[] names = { "textBox_SmtpHost", "textBox_SmtpPort", "textBox_UserName", "textBox_UserPass", "textBox_MailAddress", "textBox_SendTO" };
            for (int i = 0; i < names.Length; i++)
            {
                Field<TextBox>(f, names[i]).Text = values[i];
            }
            Field<CheckBox>(f, "checkBox_SSL").Checked = false;
            Call(f, "button_OK_Click");
            Field<TextBox>(f, "textBox_SmtpPort").Text = "25";
            Call(f, "button_OK_Click");
        }

        [Fact]
        public void ClientSettingRefusesABadPortAndIsSavedEncryptedOnClosing()
        {
            using (FormMain fm = Start())
            {
                Assert.Equal(new[] { "SMTPポート番号が有効ではありません。" }, Modal(() => Call(fm, "ToolStripMenuItem_ClientSetting_Click"), DialogResult.OK, FillClientSetting));
                fm.Close();
            }
            // The sender's address does not appear as plain text in the file written when the form
            // closes.
            Assert.DoesNotContain("member1", File.ReadAllText(Path.Combine("Config", "ClientSetting.xml")));
            using (FormMain fm = new FormMain())
            {
                // The constructor alone reloads the client setting from the file, without Show.
                // The expected text has no password.
                Assert.Equal("SmtpHost=[127.0.0.1] SmtpPort=[25] UserName=[] MailAddress=[member1@localhost] SendTO=[report@localhost] SSL=[False]",
                             Field<object>(fm, "m_MailClientInfo").ToString());
            }
        }

        [Fact]
        public void SendDeliversTheBodyToTheServiceMailboxWithTheBccList()
        {
            // A unique subject lets Single find exactly this mail among older ones. Single throws
            // if none or two match.
            string title = "日報 " + Guid.NewGuid().ToString("N");
            string body;
            List<string> texts;
            using (FormMain fm = Start())
            {
                Modal(() => Call(fm, "ToolStripMenuItem_ClientSetting_Click"), DialogResult.OK, FillClientSetting);
                Row(Field<DataGridView>(fm, "dataGridView_Data"), 0, "W", "件名A", "B", "1");
                Field<RichTextBox>(fm, "textbox_Titledata").Text = title;
                Field<RichTextBox>(fm, "textbox_BCC").Text = "member2@localhost";
                Call(fm, "button_ADD_Click");
                body = string.Join("\n", Lines(fm));
                // Yes answers the confirmation. The confirmation and the completion message are
                // the two texts collected, and the confirmation names the month and day from the
                // picker.
                texts = Modal(() => Call(fm, "button_Send_Click"), DialogResult.Yes);
                fm.Close();
            }
            Assert.Equal(new[] { "送信確認\n12月01日の日報登録です。\n送信してよろしいですか？\n", "送信完了しました。" }, texts.Select(t => t.Replace("\r", "")));

            // report の受信箱から送ったメールだけを探して消す (member2 への写しも消す)
            foreach (string user in new[] { "report", "member2" })
            {
                using (Pop3Client pop = new Pop3Client())
                {
                    // Needs a server on the local machine with POP3 on port 110 without TLS, and
                    // accounts report and member2 whose passwords equal their names.
                    pop.Connect("127.0.0.1", 110, MailKit.Security.SecureSocketOptions.None);
                    pop.Authenticate(user, user);
                    // MailKit numbers messages from 0, unlike GetMessage in the OpenPop stub,
                    // which starts at 1.
                    int index = Enumerable.Range(0, pop.Count).Single(i => pop.GetMessage(i).Subject == title);
                    MimeKit.MimeMessage msg = pop.GetMessage(index);
                    Assert.Equal("member1@localhost", msg.From.Mailboxes.Single().Address);
                    // BCC の宛先はどの受信者にも見えない
                    Assert.Equal(new[] { "report@localhost" }, msg.To.Mailboxes.Select(m => m.Address));
                    Assert.Equal(body, msg.TextBody.Replace("\r", "").Trim());
                    // In POP3, DeleteMessage only marks the mail. The QUIT sent by
                    // Disconnect(true) removes it.
                    pop.DeleteMessage(index);
                    pop.Disconnect(true);
                }
            }
        }

        [Fact]
        public void DisplaySettingRenamesAColumnAndWritesWordSetting()
        {
            using (FormMain fm = Start())
            {
                // 変更なしの OK は出荷した WordSetting.xml と同じ内容を書く
                Modal(() => Call(fm, "ToolStripMenuItem_DispSetting_Click"), DialogResult.OK, f => f.DialogResult = DialogResult.OK);
                // Accepting without changes must write exactly the shipped file.
                Assert.Equal(File.ReadAllBytes(c_shipped), File.ReadAllBytes(Path.Combine("Config", "WordSetting.xml")));

                Modal(() => Call(fm, "ToolStripMenuItem_DispSetting_Click"), DialogResult.OK, f =>
                {
                    Field<TextBox>(f, "textBox_CompanyName").Text = "テスト商事";
                    // Row 1 of the settings grid belongs to column A of the main grid, the second
                    // time column.
                    Field<DataGridView>(f, "dataGridView_Grid").Rows[1].Cells[2].Value = "会議";
                    f.DialogResult = DialogResult.OK;
                });
                Assert.Equal("会議", Field<DataGridView>(fm, "dataGridView_Data").Columns["A"].HeaderText);
                Assert.Equal("メールdeレポート　日報送信　Ver1.05　テスト商事", fm.Text);
                fm.Close();
            }
            DataSet ds = new DataSet();
            ds.ReadXml(Path.Combine("Config", "WordSetting.xml"));
            Assert.Equal("テスト商事", ds.Tables["COMPANY"].Rows[0]["Name"]);
            // The first two GRID rows keep the original first name and the new second one.
            Assert.Equal(new[] { "営業", "会議" }, ds.Tables["GRID"].AsEnumerable().Take(2).Select(r => r["Name"]));
        }

        [Fact]
        public void DisplaySettingWithoutWordSettingAddsTheEightColumns()
        {
            File.Delete(Path.Combine("Config", "WordSetting.xml"));
            using (FormMain fm = Start())
            {
                // Without WordSetting.xml, only the three fixed columns exist until the display
                // setting adds the others.
                Assert.Equal(3, Field<DataGridView>(fm, "dataGridView_Data").Columns.Count);
                Modal(() => Call(fm, "ToolStripMenuItem_DispSetting_Click"), DialogResult.OK, f =>
                {
                    DataGridView grid = Field<DataGridView>(f, "dataGridView_Grid");
                    for (int i = 0; i < 8; i++)
                    {
                        // Each settings row gets a number, a code and a name, with codes A to H. H
                        // is therefore the eighth column, and the body below shows H2.00.
                        grid.Rows[i].Cells[0].Value = (i + 1).ToString();
                        grid.Rows[i].Cells[1].Value = "ABCDEFGH"[i].ToString();
                        grid.Rows[i].Cells[2].Value = c_default_names[i];
                    }
                    f.DialogResult = DialogResult.OK;
                });
                DataGridView data = Field<DataGridView>(fm, "dataGridView_Data");
                Assert.Equal(c_default_names, data.Columns.Cast<DataGridViewColumn>().Skip(3).Select(c => c.HeaderText));
                Row(data, 0, "W", "件名A", "H", "2");
                Call(fm, "button_ADD_Click");
                Assert.Equal("W 件名A,H2.00", Lines(fm)[2]);
                fm.Close();
            }
        }

        [Fact]
        public void GridUserAndSettingsAreBackAfterClosingAndStartingAgain()
        {
            using (FormMain fm = Start("12", "pw"))
            {
                Row(Field<DataGridView>(fm, "dataGridView_Data"), 1, "W", "件名A", "M", "客先", "P", "3");
                Field<RichTextBox>(fm, "textbox_Titledata").Text = "日報";
                Field<RichTextBox>(fm, "textbox_BCC").Text = "member2@localhost";
                fm.Close();
            }
            // The grid is saved to Data.xml on closing, with the tick stored as 1.
            Assert.Contains("<UseFlg>1</UseFlg>", File.ReadAllText(Path.Combine("Data", "Data.xml")));
            // ユーザー設定はファイルから読み直す
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(FormMain).Assembly.GetType("CyriNiaReportClient.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["UserID"] = "";
            // Clearing UserID in memory and then reloading proves that the 12 below comes from the
            // saved settings file, not from the running process.
            settings.Reload();
            using (FormMain fm = new FormMain())
            {
                // Unlike the client setting read at 934, these fields and the grid are filled only
                // when the form is shown.
                fm.Show();
                Assert.Equal(new[] { "12", "pw", "日報", "member2@localhost" },
                             new[] { "textbox_UserID", "textbox_UserPass", "textbox_Titledata", "textbox_BCC" }.Select(n => Field<RichTextBox>(fm, n).Text));
                DataGridViewRow row = Field<DataGridView>(fm, "dataGridView_Data").Rows[1];
                // Row 1 comes back with its tick, and every cell, including P, comes back as the
                // text that was typed.
                Assert.Equal(new object[] { true, "件名A", "客先", "3" }, new[] { "UseFlg", "W", "M", "P" }.Select(c => row.Cells[c].Value));
                fm.Close();
            }
        }
    }
}
