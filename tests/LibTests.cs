/*
 * Tests CyriNiaReportLib directly, against the TestDb database and the SharedData save folder:
 * storing daily reports, parsing report mail bodies, holiday lookup, the connection log, stored
 * received mail, encrypted settings files and the licence check. Report builds a daily report for
 * member 1 with a fixed mail id. Extract runs ExtractData on a body string and hands back every
 * by-ref result. Error runs an action that must throw MdrException and returns its Num, so error
 * cases are compared by code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CyriNiaReportLib;
using Xunit;

namespace CyriNiaReport.Tests
{
    public class LibTests
    {
        static DailyReport Report(DateTime day, params string[] subjects)
        {
            List<WorkRecord> works = new List<WorkRecord>();
            // Each work has eight times: the first is 1 hour, the last 0.25 and the rest are zero.
            foreach (string s in subjects) works.Add(new WorkRecord(s, "", new float[] { 1, 0, 0, 0, 0, 0, 0, 0.25f }));
            // Member 1 and mail id 7, the same ids the direct insert further down uses.
            return new DailyReport(1, day, 7, works);
        }

        static int Error(Action action)
        {
            return Assert.Throws<MdrException>(action).Num;
        }

        [Fact]
        public void SetDbInsertsReplacesAndDeletesTheDay()
        {
            PostgresConf conf = TestDb.Reset();
            DateTime day = new DateTime(2026, 12, 2);

            Report(day, "a").SetDB(conf, Define.DbMnp.insert);
            // A second insert for the same member and day fails with 301.
            Assert.Equal(301, Error(() => Report(day, "b").SetDB(conf, Define.DbMnp.insert)));
            // An update replaces the day's works, leaving one report whose details are the new
            // subjects.
            Report(day, "c", "d").SetDB(conf, Define.DbMnp.update);
            Assert.Equal(1L, TestDb.Scalar(conf, "SELECT count(*) FROM dly_reports;"));
            Assert.Equal("c,d", TestDb.Scalar(conf, "SELECT string_agg(subject, ',' ORDER BY subject) FROM dly_report_details JOIN dly_reports USING (dly_id);"));
            // Times are stored as whole hundredths, so 0.25 becomes the smallint 25 in column t7.
            Assert.Equal((short)25, TestDb.Scalar(conf, "SELECT max(t7) FROM dly_report_details;"));

            // Delete removes the report and its details; update and delete of a missing day then
            // fail with 302 and 303, and a failed login fails with 304.
            Report(day).SetDB(conf, Define.DbMnp.delete);
            Assert.Equal(0L, TestDb.Scalar(conf, "SELECT count(*) FROM dly_reports;"));
            Assert.Equal(0L, TestDb.Scalar(conf, "SELECT count(*) FROM dly_report_details;"));
            Assert.Equal(302, Error(() => Report(day, "e").SetDB(conf, Define.DbMnp.update)));
            Assert.Equal(303, Error(() => Report(day).SetDB(conf, Define.DbMnp.delete)));
            Assert.Equal(304, Error(() => Report(day).SetDB(new PostgresConf("127.0.0.1", false, "5432", "postgres", "wrong"), Define.DbMnp.delete)));

            // 詳細の無い日報は一覧に入らない
            using (MngrDb db = new MngrDb(conf))
            using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand("INSERT INTO dly_reports(mem_id, dly_date, rcv_mail_id) VALUES(1, :d, 7);"))
            {
                // The bare report row, inserted without any detail rows, is left out of
                // GetDailyReport's list.
                cmd.Parameters.AddWithValue("d", NpgsqlTypes.NpgsqlDbType.Date, day);
                db.ExecuteNonQuery(cmd);
                Assert.Empty(DailyReport.GetDailyReport(db, -1, day));
            }
        }

        static DailyReport Extract(string body, out int result, out bool sum_differs, out string line, out string errors, out string warnings)
        {
            // A fresh report; line_no starts at 1 and sum_differs starts true, so the test sees
            // whether ExtractData clears it.
            DailyReport dr = new DailyReport(1, new DateTime(2026, 12, 1), -1);
            int line_no = 1;
            line = ""; errors = ""; warnings = "";
            sum_differs = true;
            // The return value says why parsing stopped, and line returns the line it stopped on.
            result = dr.ExtractData(new StringReader(body), ref line, ref sum_differs, ref line_no, ref errors, ref warnings);
            return dr;
        }

        [Fact]
        public void ExtractDataReadsWorkLinesFlagsAndTheTotal()
        {
            int r; bool sum_differs; string line, errors, warnings;
            // Works are followed by a blank line, an indented work line, the S total and the "//"
            // end marker; the work after "//" is never read.
            DailyReport dr = Extract("W 見積,M 客先A,E2.5,B1\n\n  W 設計,D4.5\nS8\n//\nW 後,B1\n", out r, out sum_differs, out line, out errors, out warnings);

            Assert.Equal(0, r);
            // The total matches: 1 + 2.5 from the first work and 4.5 from the second make 8, as
            // the S line states.
            Assert.False(sum_differs);
            Assert.Equal("", errors + warnings);
            Assert.Equal(2, dr.Works.Count);
            Assert.Equal("客先A", dr.Works[0].Memo);
            Assert.Equal(new float[] { 1, 0, 2.5f, 0, 0, 0, 0, 0 }, dr.Works[0].WorkTimes);
            Assert.Equal(4.5f, dr.Works[1].WorkTimes[3]);

            // A stated total of 2 against 1 hour of work keeps sum_differs true, and so does a
            // body with no S line at all.
            Extract("W a,B1\nS2\n", out r, out sum_differs, out line, out errors, out warnings);
            Assert.True(sum_differs);
            Extract("W a,B1\n", out r, out sum_differs, out line, out errors, out warnings);
            Assert.True(sum_differs);

            // A line starting with R stops the works with result 1, the work after it is not read,
            // and line returns the R line itself.
            Assert.Single(Extract("W a,B1\nR003,Y20261201\nW b,B1\n", out r, out sum_differs, out line, out errors, out warnings).Works);
            Assert.Equal(1, r);
            Assert.Equal("R003,Y20261201", line);
            Extract("W a,B1\n/*\nW b,B1\n", out r, out sum_differs, out line, out errors, out warnings);
            Assert.Equal(2, r);
        }

        [Fact]
        public void ExtractDataReportsBadLinesAndTooManyHours()
        {
            int r; bool sum_differs; string line, errors, warnings;
            DailyReport dr = Extract("W a,B1\nW a,A1\nW b,X1\nW d\nW e,B1,Cx\nW f,B400,A2\n", out r, out sum_differs, out line, out errors, out warnings);

            Assert.Contains("3 行目: 件名'a'が重複して入力されています。", errors);
            Assert.Contains("4 行目: 業務フラグが無効な値です。", errors);
            Assert.Contains("5 行目: 業務データのフォーマットが違います。", errors);
            Assert.Contains("6 行目: 業務フラグと業務時間のフォーマットが違います。", errors);
            // Too many hours is only a warning; that flag's time stays 0 while the valid A2 on the
            // same line is kept.
            Assert.Contains("7 行目: 件名'f' 業務フラグ'B'の業務時間が無効な値です。", warnings);
            // 重複した件名も読まれ、時間が多すぎる分類は 0 のまま残る
            Assert.Equal(new[] { "a", "a", "f" }, dr.Works.ConvertAll(w => w.Subject).ToArray());
            Assert.Equal(new float[] { 0, 2, 0, 0, 0, 0, 0, 0 }, dr.Works[2].WorkTimes);
        }

        [Fact]
        public void HolidaysComeFromTheCalendarAndTheHolidaysTable()
        {
            PostgresConf conf = TestDb.Reset();
            // Calendar holidays, including substitute holidays and the days between two holidays,
            // come from the date alone, without the database.
            Assert.Equal("成人の日", Holiday.GetHoliday(new DateTime(2026, 1, 12)).Name);
            Assert.Equal(Holiday.DayTypes.substitute, Holiday.GetHoliday(new DateTime(2026, 5, 6)).Type);
            Assert.Equal(Holiday.DayTypes.substitute, Holiday.GetHoliday(new DateTime(2025, 11, 24)).Type);
            Assert.Equal("国民の休日", Holiday.GetHoliday(new DateTime(2009, 9, 22)).Name);
            Assert.Equal("春分の日", Holiday.GetHoliday(new DateTime(2026, 3, 20)).Name);
            Assert.Equal("国民の休日", Holiday.GetHoliday(new DateTime(2026, 9, 22)).Name);
            Assert.Equal("秋分の日", Holiday.GetHoliday(new DateTime(2026, 9, 23)).Name);

            DateTime vacation = new DateTime(2026, 12, 28);
            // The vacation day is not a holiday until it is added to the holidays table, while the
            // day before counts as a holiday from the calendar alone.
            Assert.False(Holiday.IsHoliday(conf, vacation));
            Assert.True(Holiday.IsHoliday(conf, new DateTime(2026, 12, 27)));
            using (MngrDb db = new MngrDb(conf))
            using (Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand("INSERT INTO holidays VALUES(:d, '年末休暇');"))
            {
                cmd.Parameters.AddWithValue("d", NpgsqlTypes.NpgsqlDbType.Date, vacation);
                db.ExecuteNonQuery(cmd);
            }
            Assert.True(Holiday.IsHoliday(conf, vacation));
            // GetVacation returns the name stored in the table row.
            Assert.Equal("年末休暇", Holiday.GetVacation(conf, vacation).Name);
        }

        [Fact]
        public void ConnectionLogAppendsAndKeepsTheNewest500()
        {
            SharedData.InitDirectoryPath();
            // Deleting the log file first makes the single appended record the whole log.
            File.Delete(Path.Combine(SharedData.SavePath, "connect"));
            ConnectionLog.AppendRecord(SharedData.SavePath, new ConnectLogRecord(new DateTime(2026, 12, 1, 9, 30, 0), ConnectLogRecord.MessageType.send, "a@localhost", "件名", "本文"));
            ConnectionLog log = new ConnectionLog();
            log.Read(SharedData.SavePath);
            Assert.Single(log.LogList);
            Assert.Equal("送信", log.LogList[0].Type);
            // Date is kept as DateTime.ToString text, and Type reads back as the Japanese word for
            // send.
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0).ToString(), log.LogList[0].Date);
            Assert.Equal("本文", log.LogList[0].Body);

            ConnectionLog more = new ConnectionLog();
            // 500 more records make 501 in all; only the newest 500 are kept, so the first record
            // is dropped and s0 becomes the oldest.
            for (int i = 0; i < 500; i++) more.LogList.Add(new ConnectLogRecord(DateTime.Now, ConnectLogRecord.MessageType.recieve, "b@localhost", "s" + i, ""));
            more.AppendRecords(SharedData.SavePath);
            log.Read(SharedData.SavePath);
            Assert.Equal(500, log.LogList.Count);
            Assert.Equal("s0", log.LogList[0].Subject);
            // Reading again gives the same 500, so the limit holds in the stored file and not only
            // in one read.
            log.Read(SharedData.SavePath);
            Assert.Equal(500, log.LogList.Count);

            // 無いフォルダへは待ち続けずにエラー 207
            Task<int> missing = Task.Run(() => Error(() => ConnectionLog.AppendRecord(Path.Combine(SharedData.SavePath, "none"), log.LogList[0])));
            Assert.True(missing.Wait(10000));
            Assert.Equal(207, missing.Result);
        }

        [Fact]
        public void ReceivedMailIsStoredWithTheTextOfANestedPartAndReadBack()
        {
            PostgresConf conf = TestDb.Reset();
            MimeKit.MimeMessage mail = new MimeKit.MimeMessage();
            mail.From.Add(MimeKit.MailboxAddress.Parse("member1@localhost"));
            mail.Subject = "日報";
            MimeKit.Multipart alternative = new MimeKit.Multipart("alternative") { new MimeKit.TextPart("plain") { Text = "X001,Zpass01" }, new MimeKit.TextPart("html") { Text = "<p>X001</p>" } };
            // The plain text sits inside an alternative part nested in a mixed part, beside an
            // HTML version and a binary attachment.
            mail.Body = new MimeKit.Multipart("mixed") { alternative, new MimeKit.MimePart("application", "octet-stream") { Content = new MimeKit.MimeContent(new MemoryStream(new byte[] { 1 })) } };
            using (MngrDb db = new MngrDb(conf))
            {
                // Append stores the message and returns its id, which GetMessage reads back on the
                // same open connection.
                int id = RecieveMail.Append(db, new OpenPop.Mime.Message(mail));
                // 同じ接続で続けて読める
                Assert.Equal("X001,Zpass01", new RecieveMail().GetMessage(db, id).Text);
                Assert.Equal("member1@localhost", new RecieveMail().GetMessage(db, id).Address);
            }
        }

        [Fact]
        public void SettingsFilesAreWrittenEncryptedAndReadBack()
        {
            // A temporary folder, deleted at the end, so the real settings in SavePath are not
            // touched.
            string dir = Path.Combine(Path.GetTempPath(), "cyrinia_conf");
            Directory.CreateDirectory(dir);
            MailConf mail = new MailConf("pop.localhost", false, "110", "report", "秘密pass", "report@localhost", "3", "17", "30", "smtp.localhost", false, "25");
            Assert.True(new ConnectionConf(mail, new PostgresConf("db.localhost", false, "5433", "dbuser", "dbpass")).Write(dir));
            Assert.True(ConnectionConf.ExistConfFile(dir));
            // Every file is read as UTF-8 text, and neither password may appear in it.
            foreach (string file in Directory.GetFiles(dir))
            {
                string text = Encoding.UTF8.GetString(File.ReadAllBytes(file));
                Assert.DoesNotContain("秘密pass", text);
                Assert.DoesNotContain("dbpass", text);
            }

            ConnectionConf read = new ConnectionConf();
            Assert.True(read.Read(dir));
            Assert.Equal("秘密pass", read.MailConf.Password);
            // The string settings "3", "25" and "5433" come back as integers.
            Assert.Equal(3, read.MailConf.RecieveTimeSpan);
            Assert.Equal(25, read.MailConf.SmtpPort);
            Assert.Equal(5433, read.DbConf.Port);
            Assert.Equal("dbpass", read.DbConf.Password);

            Directory.Delete(dir, true);
            // Once the folder is deleted, ConnectionConf.Read returns false and PostgresConf.Read
            // returns not_find_dir.
            Assert.False(new ConnectionConf().Read(dir));
            Assert.Equal(Define.Return.not_find_dir, new PostgresConf().Read(dir));
        }

        [Fact]
        public void WithoutAValidKeyOrTrialTheLicenceHasExpired()
        {
            SharedData.InitDirectoryPath();
            // An id and number can be written and read back, yet the licence type stays
            // Expiration, both with the file and after deleting it.
            Assert.True(UserIdAndNumber.WriteRegisteredUserIdAndNumber("1-localhost", "0123-4567"));
            string user_id = "", number = "";
            Assert.True(UserIdAndNumber.ReadRegisteredUserIdAndNumber(ref user_id, ref number));
            Assert.Equal("0123-4567", number);
            Assert.Equal(LicenseCheck.LicenseType.Expiration, LicenseCheck.GetLicenseType());
            Assert.False(LicenseCheck.HasLicense());
            File.Delete(Path.Combine(SharedData.SavePath, "id_setting"));
            Assert.Equal(LicenseCheck.LicenseType.Expiration, LicenseCheck.GetLicenseType());
        }
    }
}
