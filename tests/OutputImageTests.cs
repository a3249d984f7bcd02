/*
 * Runs the image-output executable end to end against a freshly emptied PostgreSQL database. Each
 * test seeds data, then writes a job file or corrupts one, and starts CyriNiaReportOutputImage.exe
 * under mono through TestDb.RunExe. It then checks the image files on disk and the errors table.
 * The job's own GetImageFileList supplies the expected image paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CyriNiaReportLib;
using Xunit;

namespace CyriNiaReport.Tests
{
    public class OutputImageTests
    {
        [Fact]
        public void JobFileWritesDailyAndMonthlyImagesInTheSettingsType()
        {
            PostgresConf conf = TestDb.Reset();
            ListMemberConf members = new ListMemberConf();
            members.AddMember(new MemberConf(1, "山田", "pass01", "m1@localhost", 0, ""));
            members.SetMembersToDb(conf);
            new DisplaySetting().SetDb(conf, "テスト商事", DisplaySetting.DefaultWorkNameArray, DisplaySetting.DefaultWorkShortNameArray, "jpg");
            DateTime day = new DateTime(2026, 12, 1);
            // Only 2026-12-01 gets a stored report for member 1; the job below also asks for the
            // following day, which has no report.
            new DailyReport(1, day, 5, new List<WorkRecord> { new WorkRecord("見積", "客先A", new float[] { 2.5f, 1, 0, 0, 0, 0, 0, 0 }) })
                .SetDB(conf, Define.DbMnp.insert);

            OutputData job = new OutputData(conf, 1, 5);
            job.Items.Add(new OutputDataItem(Define.TYPE_DAILY, day));
            job.Items.Add(new OutputDataItem(Define.TYPE_MONTHLY, day));
            job.Items.Add(new OutputDataItem(Define.TYPE_DAILY, day.AddDays(1)));
            List<string> images = job.GetImageFileList();
            // The expected files are deleted first, so any file found afterwards was written by
            // the executable rather than left over from an earlier run.
            images.ForEach(File.Delete);
            string job_file = OutputData.GetOutputDataPath();
            File.Delete(job_file);
            job.Write(job_file);

            TestDb.RunExe("CyriNiaReportOutputImage.exe", "\"" + job_file + "\"");

            // Names follow the item type: the daily item gives yyyyMMdd and the monthly item gives
            // yyyyMM, both with the jpg extension saved in the display settings above.
            Assert.Equal(Path.Combine(SharedData.SavePath, "20261201.jpg"), images[0]);
            Assert.Equal(Path.Combine(SharedData.SavePath, "202612.jpg"), images[1]);
            using (Image image = Image.FromFile(images[0])) Assert.True(image.Width > 100);
            using (Image image = Image.FromFile(images[1])) Assert.True(image.Width > 100);
            // The day without a report produces no image, and no error row is written for it.
            Assert.False(File.Exists(images[2]));
            Assert.Equal(0L, TestDb.Scalar(conf, "SELECT count(*) FROM errors;"));
        }

        [Fact]
        public void UnreadableJobFileIsLoggedAs1603()
        {
            PostgresConf conf = TestDb.Reset();
            string job_file = Path.Combine(SharedData.SavePath, "broken_job");
            // Two arbitrary bytes cannot be read back as a job, so the run is expected to produce
            // only error 1603.
            File.WriteAllBytes(job_file, new byte[] { 1, 2 });

            TestDb.RunExe("CyriNiaReportOutputImage.exe", "\"" + job_file + "\"");

            Assert.Equal(1603, TestDb.Scalar(conf, "SELECT err_id FROM errors;"));
        }
    }
}
