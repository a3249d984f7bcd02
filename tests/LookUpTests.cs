/*
 * Tests the CyriNiaReportLookUp forms on seeded data. Seed fills the database with two members in
 * two groups, reports over two months and two error log entries. Load shows a LookUpForm for an
 * Interrogating query and returns its list rows. Preview prints one row's report through a
 * PreviewPrintController, which renders the pages without a printer. Modal from TestForms runs an
 * action that opens a modal window and lets a callback answer it. The Interrogating arguments used
 * here are a first choice, a report kind (0 daily, 1 monthly, 2 error log), a member id with -1
 * for all, the date range and a subject.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyriNiaReportLib;
using CyriNiaReportLookUp;
using Npgsql;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using Xunit;
using static CyriNiaReport.Tests.TestForms;

namespace CyriNiaReport.Tests
{
    public class LookUpTests
    {
        // 社員 2 人 (グループ付き)、2 か月分の日報、11 月と 12 月のエラー
        static PostgresConf Seed(out ListMemberConf members, out List<GroupRecord> groups)
        {
            PostgresConf conf = TestDb.Reset();
            members = new ListMemberConf();
            // The members' group numbers 1 and 2 match the group ids inserted below.
            members.AddMember(new MemberConf(1, "山田", "pass01", "member1@localhost", 1, ""));
            members.AddMember(new MemberConf(2, "鈴木", "pass02", "member2@localhost", 2, ""));
            members.SetMembersToDb(conf);
            using (MngrDb db = new MngrDb(conf))
            using (NpgsqlCommand cmd = new NpgsqlCommand("INSERT INTO groups VALUES (@id1, @name1), (@id2, @name2);"))
            {
                cmd.Parameters.AddWithValue("id1", 1);
                cmd.Parameters.AddWithValue("name1", "開発");
                cmd.Parameters.AddWithValue("id2", 2);
                cmd.Parameters.AddWithValue("name2", "営業");
                db.ExecuteNonQuery(cmd);
            }
            // The group list is read back from the database, so the forms get the stored rows.
            groups = GroupRecord.GetGroupList(conf);
            new DisplaySetting().SetDb(conf, "テスト商事", DisplaySetting.DefaultWorkNameArray, DisplaySetting.DefaultWorkShortNameArray, "png");
            Report(conf, 1, new DateTime(2026, 11, 2), "見積", "設計");
            Report(conf, 1, new DateTime(2026, 11, 3), "見積");
            Report(conf, 1, new DateTime(2026, 12, 1), "開発");
            Report(conf, 2, new DateTime(2026, 11, 2), "見積");
            Report(conf, 2, new DateTime(2026, 12, 2), "見積書");
            // Error entries in two different months, so month ranges can include or leave out each
            // of them.
            ErrorLog.SetError(conf, new MdrException(new DateTime(2026, 11, 5, 10, 0, 0), 201, "パスワードが違います。"), 1, 3);
            ErrorLog.SetError(conf, new MdrException(new DateTime(2026, 12, 7, 9, 0, 0), 101, "ヘッダが不正です。"), -1, 4);
            return conf;
        }

        static void Report(PostgresConf conf, int mem, DateTime day, params string[] subjects)
        {
            // Every work is 1.5 + 1 = 2.5 hours, so a day with two works totals 5, the L11 value
            // in the Excel test.
            new DailyReport(mem, day, 1, subjects.Select(s => new WorkRecord(s, "", new float[] { 1.5f, 1, 0, 0, 0, 0, 0, 0 })).ToList())
                .SetDB(conf, Define.DbMnp.insert);
        }

        // LookUpForm のロードでできた一覧
        static List<ListViewItem> Load(PostgresConf conf, ListMemberConf members, List<GroupRecord> groups, Interrogating inquiry)
        {
            // The form is disposed by using after Load has filled the list.
            using (LookUpForm form = new LookUpForm(conf, inquiry, members, groups))
            {
                form.Show();
                List<ListViewItem> items = Field<ListView>(form, "listView").Items.Cast<ListViewItem>().ToList();
                // The found-count label must always equal the number of rows.
                Assert.Equal(items.Count.ToString(), Field<Label>(form, "lblFoundItemCount").Text);
                form.Close();
                return items;
            }
        }

        // PreviewForm が作る帳票とそのプレビューのページ
        static PreviewPageInfo[] Preview<T>(PostgresConf conf, ListMemberConf members, List<GroupRecord> groups, Interrogating inquiry, ListViewItem item)
        {
            using (PreviewForm form = new PreviewForm(conf, inquiry, members, groups, item.Tag))
            {
                // The export object chosen for the row must have the expected type.
                Assert.IsType<T>(Field<ExportBase>(form, "m_export"));
                PrintDocument doc = Field<PrintDocument>(form, "printDocument");
                PreviewPrintController controller = new PreviewPrintController();
                doc.PrintController = controller;
                // Print with the preview controller renders the pages into images, returned by
                // GetPreviewPageInfo.
                doc.Print();
                return controller.GetPreviewPageInfo();
            }
        }

        [Fact]
        public void DailyReportsOverADayRangeListOneRowPerReportAndPreviewOnePage()
        {
            PostgresConf conf = Seed(out ListMemberConf members, out List<GroupRecord> groups);
            // Daily reports over two days: member 1 has two days and member 2 one, so three rows.
            Interrogating inquiry = new Interrogating(1, 0, -1, new DateTime(2026, 11, 2), new DateTime(2026, 11, 3), "");

            List<ListViewItem> items = Load(conf, members, groups, inquiry);

            Assert.Equal(3, items.Count);
            // The description joins a report's subjects with " , ".
            Assert.Equal("001 : 山田 : 見積 , 設計", items[0].SubItems[1].Text);
            Assert.Equal("002 : 鈴木 : 見積", items[1].SubItems[1].Text);
            Assert.Single(Preview<ExportDailyReport>(conf, members, groups, inquiry, items[0]));
        }

        /// <summary>
        /// Item text is the first day of each month; a range starting or ending mid-month still
        /// lists both whole months.
        /// </summary>
        [Theory]
        // 社員別: 1 か月 1 行。11/20 から 12/5 でも 12 月が入る
        [InlineData(1, "", "2026-11-01", "2026-12-31", new[] { "20261101", "20261201" }, "001 : 山田 : 見積,設計")]
        [InlineData(1, "", "2026-11-20", "2026-12-05", new[] { "20261101", "20261201" }, "001 : 山田 : 見積,設計")]
        // 社員別件名: 件名に合う作業のある月だけ
        [InlineData(1, "見積", "2026-11-01", "2026-12-31", new[] { "20261101" }, "001 : 山田 : 見積")]
        // 全社員件名 (1 か月 = 開始日と終了日が同じ、期間): 1 行に件名と社員名
        [InlineData(-1, "見積", "2026-11-01", "2026-11-01", new[] { "20261101" }, "見積  山田,鈴木")]
        [InlineData(-1, "見積*", "2026-11-03", "2026-12-31", new[] { "20261101" }, "見積*  山田,鈴木")]
        public void MonthlyReportsListAndPreviewByMemberAndSubject(int mem_id, string subject, string start, string end, string[] months, string description)
        {
            PostgresConf conf = Seed(out ListMemberConf members, out List<GroupRecord> groups);
            Interrogating inquiry = new Interrogating(1, 1, mem_id, DateTime.Parse(start), DateTime.Parse(end), subject);

            List<ListViewItem> items = Load(conf, members, groups, inquiry);

            Assert.Equal(months, items.Select(i => i.Text));
            Assert.Equal(description, items[0].SubItems[1].Text);
            // 月報は横向きの用紙
            PreviewPageInfo page = Preview<ExportMonthlyReport>(conf, members, groups, inquiry, items[0])[0];
            // A landscape page is wider than it is tall.
            Assert.True(page.Image.Width > page.Image.Height);
        }

        [Fact]
        public void PrintWritesThePreviewPagesToThePdfPrinter()
        {
            PostgresConf conf = Seed(out ListMemberConf members, out List<GroupRecord> groups);
            Interrogating inquiry = new Interrogating(1, 0, 1, new DateTime(2026, 11, 2), new DateTime(2026, 11, 2), "");
            // The PDF folder under the home directory, where the printer writes its files.
            string pdf_dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
            Directory.CreateDirectory(pdf_dir);
            int before = Directory.GetFiles(pdf_dir, "*.pdf").Length;

            using (PreviewForm form = new PreviewForm(conf, inquiry, members, groups, Load(conf, members, groups, inquiry)[0].Tag))
            {
                form.Show();
                // Modal clicks Print and answers the print dialog with OK.
                Modal(() => Field<Button>(form, "btnPrint").PerformClick(), DialogResult.OK, dialog => dialog.DialogResult = DialogResult.OK);
            }

            // Waits up to 300 × 100 ms, about 30 seconds, for one new PDF file.
            for (int i = 0; i < 300 && Directory.GetFiles(pdf_dir, "*.pdf").Length == before; i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(before + 1, Directory.GetFiles(pdf_dir, "*.pdf").Length);
        }

        [Theory]
        // 日報: 社員、日付、作業名と時間、合計
        [InlineData(0, 1, "2026-11-02", "2026-11-02", "", new[] { "Sheet1!A1=テスト商事  社員番号:001  山田", "Sheet1!A2=作業日報（ 2026年 11月 2日）", "Sheet1!B4=見積", "Sheet1!D4=1.5", "Sheet1!E4=1", "Sheet1!L4=2.5", "Sheet1!B5=設計", "Sheet1!L11=5" })]
        // 全社員・件名 (見積を含む) の 2 か月の月報: 件名ごとの表が 1 枚ずつ、シート "1" と "2" に
        [InlineData(1, -1, "2026-11-01", "2026-12-31", "見積", new[] { "1!L3=見積", "1!B5=山田 2026年11月", "1!D5=2.5", "1!E5=2.5", "1!B6=鈴木 2026年11月", "2!L3=見積書", "2!B5=鈴木 2026年12月", "2!D5=2.5" })]
        // エラーログ: 11 月のエラーの行
        [InlineData(2, -1, "2026-11-20", "2026-12-05", "", new[] { "Sheet1!C1=メッセージ", "Sheet1!A2=20261105 10:00:00", "Sheet1!B2=201", "Sheet1!C2=パスワードが違います。", "Sheet1!D2=001", "Sheet1!E2=3" })]
        public void ExcelExportWritesThePreviewedReportToTheChosenXls(int second, int mem_id, string start, string end, string subject, string[] expected)
        {
            PostgresConf conf = Seed(out ListMemberConf members, out List<GroupRecord> groups);
            Interrogating inquiry = new Interrogating(1, second, mem_id, DateTime.Parse(start), DateTime.Parse(end), subject);
            // A unique temporary file name, so runs never overwrite each other's workbook.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");

            using (PreviewForm form = new PreviewForm(conf, inquiry, members, groups, Load(conf, members, groups, inquiry)[0].Tag))
            {
                form.Show();
                // Presetting FileName means the save dialog only has to be accepted.
                Field<SaveFileDialog>(form, "saveFileDialog").FileName = path;
                // 保存ダイアログで 保存 を押す。失敗のメッセージは出ず、ビューアーは開いたまま
                Assert.Empty(Modal(() => Field<Button>(form, "btnExcel").PerformClick(), DialogResult.OK, dialog => dialog.AcceptButton.PerformClick()));
                Assert.True(form.Visible);
            }

            using (FileStream stream = File.OpenRead(path))
            {
                HSSFWorkbook book = new HSSFWorkbook(stream);
                // Sheet names, in order, must match the distinct sheet prefixes of the expected
                // cells.
                Assert.Equal(expected.Select(c => c.Split('!')[0]).Distinct(), Enumerable.Range(0, book.NumberOfSheets).Select(book.GetSheetName));
                // Each cell is formatted as sheet!A1=value through CellReference, so it can be
                // compared with the expected strings.
                IEnumerable<string> cells = Enumerable.Range(0, book.NumberOfSheets).Select(book.GetSheetAt).SelectMany(sheet => sheet.Cast<IRow>())
                    .SelectMany(row => row.Cells).Select(c => c.Sheet.SheetName + "!" + new CellReference(c.RowIndex, c.ColumnIndex).FormatAsString() + "=" + c);
                // Every expected cell must be present; other cells may exist as well.
                Assert.Empty(expected.Except(cells));
            }
        }

        [Fact]
        public void ErrorLogListsEveryMonthOfTheRangeAndPreviewsIt()
        {
            PostgresConf conf = Seed(out ListMemberConf members, out List<GroupRecord> groups);
            // 両端を 1 日にそろえるので、11/20 から 12/5 でも 12 月が入る
            Interrogating inquiry = new Interrogating(1, 2, -1, new DateTime(2026, 11, 20), new DateTime(2026, 12, 5), "");

            List<ListViewItem> items = Load(conf, members, groups, inquiry);

            // Only the November error appears in the Excel export for this range, yet both months
            // are listed.
            Assert.Equal(new[] { "202611", "202612" }, items.Select(i => i.Text));
            // The description ends with a trailing space.
            Assert.Equal("ヘッダが不正です。 ", items[1].SubItems[1].Text);
            Assert.Single(Preview<ExportErrorLog>(conf, members, groups, inquiry, items[0]));
        }

        [Fact]
        public void MonthlyReportWithoutSubjectForAllMembersWarnsAndListsNothing()
        {
            PostgresConf conf = Seed(out ListMemberConf members, out List<GroupRecord> groups);
            Interrogating inquiry = new Interrogating(1, 1, -1, new DateTime(2026, 11, 1), new DateTime(2026, 12, 31), "");
            List<ListViewItem> items = null;

            // A monthly report for all members without a subject shows one message naming member
            // -1 during Load.
            Assert.Equal(new[] { "指定の社員番号 -1 は存在しません。" }, Modal(() => items = Load(conf, members, groups, inquiry), DialogResult.OK));

            // After that message the list stays empty.
            Assert.Empty(items);
        }

        [Theory]
        [InlineData(1, 0, 1, "", false, Interrogating.ReportTypes.daily_report)]
        [InlineData(1, 1, 1, "", false, Interrogating.ReportTypes.monthly_report)]
        [InlineData(1, 1, -1, "", false, Interrogating.ReportTypes.monthly_report)]
        [InlineData(1, 1, 1, "見積", true, Interrogating.ReportTypes.monthly_report_details)]
        [InlineData(1, 1, -1, "見積", true, Interrogating.ReportTypes.monthly_report_subject)]
        [InlineData(1, 1, -1, "見積", false, Interrogating.ReportTypes.monthly_report_whole)]
        [InlineData(1, 2, 1, "見積", false, Interrogating.ReportTypes.error_log)]
        [InlineData(2, 0, 1, "", false, (Interrogating.ReportTypes)0)]
        public void InterrogatingPicksTheReportTypeFromTheChoices(int first, int second, int mem_id, string subject, bool one_day, Interrogating.ReportTypes type)
        {
            DateTime start = new DateTime(2026, 11, 1);
            // one_day sets the end date equal to the start; otherwise the end is one month later.
            // First choice 2 gives the zero report type.
            Assert.Equal(type, new Interrogating(first, second, mem_id, start, one_day ? start : start.AddMonths(1), subject).ReportType);
        }

        [Fact]
        public void SearchOpensTheListAndKeepsTheSubjectForTheNextStart()
        {
            PostgresConf conf = Seed(out ListMemberConf members, out List<GroupRecord> groups);
            SharedData.InitDirectoryPath();
            // Deleting the subject history file makes the next check see only what this search
            // saved.
            File.Delete(Path.Combine(SharedData.LocalPath, "mr_history_lookup_subject"));
            using (SearchForm form = new SearchForm(conf, members, groups))
            {
                form.Show();
                Field<ComboBox>(form, "combReportType").SelectedIndex = 1;
                Field<ComboBox>(form, "combMember").SelectedIndex = 1;
                // The start date carries a time of day; the search still finds the reports from
                // the first day of the month on.
                Field<DateTimePicker>(form, "dtpStartDate").Value = new DateTime(2026, 11, 1, 15, 0, 0);
                Field<DateTimePicker>(form, "dtpEndDate").Value = new DateTime(2026, 12, 31);
                // The surrounding spaces are trimmed before searching and before the subject is
                // saved.
                Field<ComboBox>(form, "combSubject").Text = " 見積 ";

                Form list = null;
                string first_row = null;
                // Modal hands the opened list form to the callback, which reads the first row and
                // closes the form.
                Modal(() => Field<Button>(form, "btnSearch").PerformClick(), DialogResult.OK, f =>
                {
                    list = f;
                    first_row = Field<ListView>(f, "listView").Items[0].SubItems[1].Text;
                    f.Close();
                });
                Assert.IsType<LookUpForm>(list);
                Assert.Equal("001 : 山田 : 見積", first_row);
                form.Close();
            }

            using (SearchForm form = new SearchForm(conf, members, groups))
            {
                form.Show();
                // A new SearchForm offers the trimmed subject saved by the earlier search.
                Assert.Equal(new object[] { "見積" }, Field<ComboBox>(form, "combSubject").Items.Cast<object>());
                form.Close();
            }
        }
    }
}
