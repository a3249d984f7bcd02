/*
 * Drives the mail service against the local postfix, dovecot and PostgreSQL. Reports are sent over
 * SMTP or passed straight to ParseMessage.SetDB. The tests then read the database tables, the
 * connection log and the replies in member1's POP3 mailbox. xUnit builds a new instance for each
 * fact, so the constructor's reset gives every test empty tables and mailboxes. Replies arrive
 * asynchronously, so WaitFor polls the mailbox until the expected count is there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CyriNiaReportLib;
using CyriNiaReportService;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;
using Xunit;

namespace CyriNiaReport.Tests
{
    // サービス (007): tools/services.sh の postfix、dovecot、PostgreSQL を相手に受信、登録、返信する
    public class ServiceTests
    {
        /// <summary>
        /// A complete report whose Z field carries member 1's password, for 2026-12-01. The
        /// assertions below show the work values stored times 100: B1 as 100 in t0, E2.5 as 250 in
        /// t2, and D4.5 as 450 in t3.
        /// </summary>
        private const string c_report = "X001,Zpass01\nR001,Y20261201\nW 見積,M 客先A,E2.5,B1\nW 設計,D4.5\nS8\n//\n";
        private readonly ConnectionConf m_conf;
        private readonly ListMemberConf m_members = new ListMemberConf();

        // 設定とメンバー 1 を保存し、接続ログ、受信済み UID、report と member1 のメールボックスを空にする
        public ServiceTests()
        {
            PostgresConf db = TestDb.Reset();
            m_conf = new ConnectionConf(new MailConf("127.0.0.1", false, "110", "report", "report", "report@localhost",
                "1", "0", "0", "127.0.0.1", false, "25"), db);
            // The settings are saved under SavePath so that the separately started service works
            // with the same mail and database connection.
            Assert.True(m_conf.Write(SharedData.SavePath));
            m_members.AddMember(new MemberConf(1, "山田", "pass01", "member1@localhost", 0, ""));
            m_members.SetMembersToDb(db);
            // Removing the connection log and the received-UID list lets the log assertions count
            // from zero, and no earlier message counts as already received.
            File.Delete(Path.Combine(SharedData.SavePath, "connect"));
            File.Delete(Path.Combine(SharedData.SavePath, "uids"));
            Pop("report", true);
            Pop("member1", true);
        }

        [Fact]
        public void MonoServiceCycleRegistersRepliesWithImagesAndLogsAWrongPassword()
        {
            // Three messages: a valid report, a reference request for two items on the same day,
            // and a report with the wrong password.
            Send("日報", c_report);
            Send("参照", "X001,Zpass01\nR002,Y20261201\nR003,Y20261201\n//\n");
            Send("誤り", "X001,Zpass02\nR001,Y20261202\nW 見積,E1\nS1\n//\n");
            // All three must sit in the report mailbox before the service starts, so that one
            // cycle receives them in sending order.
            Assert.Equal(3, WaitFor("report", 3).Count);
            SaveWithoutFrom("nofrom", "hello");

            // README の起動方法: mono-service -l:<lock file> <output folder>/CyriNiaReportService.exe、SIGTERM で停止
            string lock_file = Path.Combine(Path.GetTempPath(), "cyrinia-service-test.lock");
            File.Delete(lock_file);
            Run("mono-service", "-l:" + lock_file + " \"" + typeof(ReportService).Assembly.Location + "\"");
            // mono-service writes the process id into the lock file; this waits up to 10 s (100 ×
            // 100 ms) for the file to appear.
            for (int i = 0; i < 100 && !File.Exists(lock_file); i++) Thread.Sleep(100);
            string pid = File.ReadAllText(lock_file).Trim();
            // Only two replies are expected; the wrong-password mail and the mail without From get
            // none.
            List<MimeMessage> replies = WaitFor("member1", 2);
            Run("kill", pid);
            // kill sends SIGTERM, and the loop waits up to 30 s for /proc/<pid> to vanish, which
            // on Linux means the process has exited.
            for (int i = 0; i < 300 && Directory.Exists("/proc/" + pid); i++) Thread.Sleep(100);
            Assert.False(Directory.Exists("/proc/" + pid));

            // All four received mails are stored, including the one without From.
            Assert.Equal(4L, TestDb.Scalar(m_conf.DbConf, "SELECT count(*) FROM rcv_mails;"));
            // Only the first report is registered, for member 1 and day 2026-12-01, and it is
            // linked to received mail 1.
            Assert.Equal("1:2026-12-01:1", TestDb.Scalar(m_conf.DbConf, "SELECT mem_id || ':' || dly_date || ':' || rcv_mail_id FROM dly_reports;"));
            Assert.Equal("見積:客先A:100,250,0;設計::0,0,450", TestDb.Scalar(m_conf.DbConf,
                "SELECT string_agg(subject || ':' || memo || ':' || t0 || ',' || t2 || ',' || t3, ';' ORDER BY t3) FROM dly_report_details;"));

            Assert.Equal(new[] { "Re 日報", "Re 参照" }, replies.Select(m => m.Subject));
            string text = replies[0].TextBody;
            Assert.Contains("登録が完了しました", text);
            // The reply echoes the report with the Z field masked; CRLF line endings are
            // normalized before the comparison.
            Assert.Contains(c_report.Replace("Zpass01", "Z********").Trim(), text.Replace("\r\n", "\n"));
            Assert.DoesNotContain("pass01", text);
            // The two reference lines come back as a daily and a monthly image, in that order.
            Assert.Equal(new[] { "20261201.png", "202612.png" }, replies[1].Attachments.Select(a => a.ContentDisposition.FileName));
            // The raw message must contain the closing multipart boundary, so the body is fully
            // terminated.
            Assert.Contains("--" + replies[1].Body.ContentType.Boundary + "--", Raw("member1", 1));
            Assert.DoesNotContain("見つかりません", replies[1].TextBody);

            // From の無いメールも保存され、本文の誤りだけが記録される
            Assert.Equal("1201:1:3;1202:-1:4", TestDb.Scalar(m_conf.DbConf, "SELECT string_agg(err_id || ':' || mem_id || ':' || mail_id, ';' ORDER BY mail_id) FROM errors;"));
            ConnectionLog log = new ConnectionLog();
            log.Read(SharedData.SavePath);
            // Four receipts in arrival order come first, followed by the two sends.
            Assert.Equal(new[] { "受信 日報", "受信 参照", "受信 誤り", "受信 nofrom", "送信 Re 日報", "送信 Re 参照" },
                log.LogList.Select(r => r.Type + " " + r.Subject));
            Assert.Equal(new[] { "member1@localhost", "" }, log.LogList.Select(r => r.Address).Distinct());
            // Entry 4 is the sent reply to the first report, and its logged body keeps the
            // password masked.
            Assert.Contains("X001,Z********", log.LogList[4].Body);
        }

        [Fact]
        public void HeaderLineInsertsUpdatesOrDeletesTheDayAndABadHeaderIsOnlyLogged()
        {
            // A new day registers without errors even when lines that start with a dot follow the
            // terminator.
            Assert.Empty(Parse("新規", c_report + ".メモ\n.\n.\n"));
            // Sending the same day again without a flag is rejected with 1204, and the details of
            // the first report stay as they were.
            Assert.Equal(new[] { 1204 }, Parse("二重", c_report).Select(e => e.Num));
            Assert.Equal(2L, TestDb.Scalar(m_conf.DbConf, "SELECT count(*) FROM dly_report_details;"));

            // The UPD flag replaces the day's details, so only the single 設計 line (D8 stored as
            // 800) remains.
            Assert.Empty(Parse("更新", "X001,Zpass01,UPD\nR001,Y20261201\nW 設計,D8\nS8\n//\n"));
            Assert.Equal("設計:800", TestDb.Scalar(m_conf.DbConf, "SELECT string_agg(subject || ':' || t3, ';') FROM dly_report_details;"));

            // Spaces around the header fields and a lowercase del are still accepted, and the day
            // and its details are removed.
            Assert.Empty(Parse("削除", " X001 , Zpass01 , del\nR001,Y20261201\nS0\n//\n"));
            Assert.Equal(0L, TestDb.Scalar(m_conf.DbConf, "SELECT count(*) FROM dly_reports;"));
            Assert.Equal(0L, TestDb.Scalar(m_conf.DbConf, "SELECT count(*) FROM dly_report_details;"));

            // A header without the X and Z prefixes gives 1202 with member -1, and the assertion
            // below shows it gets no reply.
            MdrError bad = Parse("書式", "001,pass01\nR001,Y20261201\nW 設計,D8\nS8\n//\n").Single();
            Assert.Equal(1202, bad.Num);
            Assert.Equal(-1, bad.MemberId);

            // Four replies are expected, one for each mail except the bad header.
            List<MimeMessage> replies = WaitFor("member1", 4);
            Assert.Equal(new[] { "Re 新規", "Re 二重", "Re 更新", "Re 削除" }, replies.Select(m => m.Subject));
            // 点で始まる行もそのまま返る
            Assert.Contains("//\n.メモ\n.\n.", replies[0].TextBody.Replace("\r\n", "\n"));
            Assert.Contains("をDB へ登録中にエラーが起きました。", replies[1].TextBody);
            // The duplicate's reply carries the database error text, including the 301 code.
            Assert.Contains("301:", replies[1].TextBody);
            Assert.Contains("更新が完了しました", replies[2].TextBody);
            Assert.Contains("削除が完了しました", replies[3].TextBody);
            Assert.Contains("X001 , Z******** , del", replies[3].TextBody);
        }

        [Fact]
        public void WorkLineWithoutHoursIsRepliedAndNotStoredWhileAWrongTotalIsOnlyLogged()
        {
            // A work line without any hour field is answered with 1204, and nothing is stored for
            // the day.
            MdrError no_hours = Parse("時間なし", "X001,Zpass01\nR001,Y20261201\nW 見積,M 客先A\nS0\n//\n").Single();
            Assert.Equal(1204, no_hours.Num);
            Assert.Equal(0L, TestDb.Scalar(m_conf.DbConf, "SELECT count(*) FROM dly_reports;"));

            // A total S that differs from the sum of the work hours is reported as an error, yet
            // the day is still stored.
            MdrError total = Parse("合計", "X001,Zpass01\nR001,Y20261202\nW 見積,E2\nS3\n//\n").Single();
            Assert.Contains("作業時間の合計値が合計値 S と異なります", total.Message);
            Assert.Equal(1L, TestDb.Scalar(m_conf.DbConf, "SELECT count(*) FROM dly_reports;"));

            List<MimeMessage> replies = WaitFor("member1", 2);
            Assert.Contains("3 行目: 業務フラグと業務時間のフォーマットが違います。", replies[0].TextBody);
            Assert.Contains("作業内容が書かれていません。", replies[0].TextBody);
            Assert.DoesNotContain("完了しました", replies[0].TextBody);
            Assert.Contains("登録が完了しました", replies[1].TextBody);
            Assert.Contains("作業時間の合計値が合計値 S と異なります", replies[1].TextBody);
        }

        // member1 からのメールを ParseMessage に渡し、投げられたエラーを返す
        private List<MdrError> Parse(string subject, string body)
        {
            MimeMessage mail = new MimeMessage();
            mail.From.Add(MailboxAddress.Parse("member1@localhost"));
            mail.Subject = subject;
            mail.Body = new TextPart("plain") { Text = body };
            try
            {
                // Every error from the batch arrives together in MdrExceptionList. When nothing is
                // thrown, an empty list is returned so that tests can assert success with
                // Assert.Empty.
                ParseMessage.SetDB(m_conf, m_members, new List<OpenPop.Mime.Message> { new OpenPop.Mime.Message(mail) });
            }
            catch (MdrExceptionList el)
            {
                return el.Errors;
            }
            return new List<MdrError>();
        }

        internal static void Send(string subject, string body)
        {
            using (System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient("127.0.0.1", 25))
            {
                smtp.Send(new System.Net.Mail.MailMessage("member1@localhost", "report@localhost", subject, body));
            }
        }

        // メールボックスのメールを読む (delete なら削除する)
        internal static List<MimeMessage> Pop(string user, bool delete)
        {
            // The mailbox password equals the user name on the test server.
            List<MimeMessage> list = new List<MimeMessage>();
            using (Pop3Client client = new Pop3Client())
            {
                client.Connect("127.0.0.1", 110, SecureSocketOptions.None);
                client.Authenticate(user, user);
                for (int i = 0; i < client.Count; i++)
                {
                    list.Add(client.GetMessage(i));
                }
                if (delete && client.Count > 0)
                {
                    // POP3 deletions are only applied when the session ends with QUIT, which
                    // Disconnect(true) sends.
                    client.DeleteMessages(0, client.Count);
                }
                client.Disconnect(true);
            }
            return list;
        }

        // メールボックスの index 番目のメールを MIME の区切りも含めてそのまま読む
        private static string Raw(string user, int index)
        {
            using (Pop3Client client = new Pop3Client())
            {
                client.Connect("127.0.0.1", 110, SecureSocketOptions.None);
                client.Authenticate(user, user);
                // GetStream returns the message bytes as stored, so the MIME boundaries are kept.
                using (StreamReader reader = new StreamReader(client.GetStream(index)))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        // From の無いメールを report の受信箱に直接置く (postfix は From を足すため)
        private static void SaveWithoutFrom(string subject, string body)
        {
            // doveadm save reads the message from standard input; closing the input ends the
            // message.
            using (Process p = Process.Start(new ProcessStartInfo("doveadm", "save -u report") { UseShellExecute = false, RedirectStandardInput = true }))
            {
                p.StandardInput.Write("To: report@localhost\nSubject: " + subject + "\n\n" + body + "\n");
                p.StandardInput.Close();
                Assert.True(p.WaitForExit(30000));
            }
        }

        private static List<MimeMessage> WaitFor(string user, int count)
        {
            // Reads without deleting, once per second, for about 90 s at most. The equality check
            // also fails if more than count messages have arrived.
            List<MimeMessage> list = Pop(user, false);
            for (int i = 0; i < 90 && list.Count < count; i++)
            {
                Thread.Sleep(1000);
                list = Pop(user, false);
            }
            Assert.Equal(count, list.Count);
            return list;
        }

        private static void Run(string file, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
            {
                Assert.True(p.WaitForExit(30000));
            }
        }
    }
}
