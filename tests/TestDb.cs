/*
 * Shared database and process helpers for the tests. Reset saves the PostgreSQL connection
 * settings and empties every table. Scalar runs a single query. RunExe starts an executable from
 * the test output folder under mono.
 */
using System.Diagnostics;
using System.IO;
using CyriNiaReportLib;
using Xunit;

namespace CyriNiaReport.Tests
{
    // テスト用: tools/services.sh が起動した PostgreSQL の CyriNiaReport を空にして、接続設定を保存する
    static class TestDb
    {
        public static PostgresConf Reset()
        {
            SharedData.InitDirectoryPath();
            PostgresConf conf = new PostgresConf("127.0.0.1", false, "5432", "postgres", "postgres");
            // The settings must be saved successfully before the database is touched.
            Assert.Equal(Define.Return.normal, conf.Write(SharedData.SavePath));
            using (MngrDb db = new MngrDb(conf))
            {
                // RESTART IDENTITY makes ids start again from 1, which the tests rely on when they
                // assert mail ids and member ids.
                db.ExecuteNonQuery("TRUNCATE members, groups, rcv_mails, dly_reports, dly_report_details, display_setting, holidays, errors RESTART IDENTITY;");
            }
            return conf;
        }

        public static object Scalar(PostgresConf conf, string sql)
        {
            using (MngrDb db = new MngrDb(conf))
            {
                return db.ExecuteScalar(sql);
            }
        }

        // bin/ の exe を mono で実行する
        public static void RunExe(string exe, string args)
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(TestDb).Assembly.Location), exe);
            using (Process p = Process.Start(new ProcessStartInfo("mono", "\"" + path + "\" " + args) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true }))
            {
                // Waits up to two minutes. The child's output is printed only after it exits, so
                // it shows up in the test log.
                Assert.True(p.WaitForExit(120000));
                System.Console.WriteLine(p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd());
            }
        }
    }
}
