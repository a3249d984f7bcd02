/*
 * Reads a job file named by the first command-line argument and writes one image per report item
 * it lists. Setup runs in a fixed order: initialise directories, read the Postgres settings from
 * SavePath, then load members and groups once. Those results are shared by every item. One
 * database connection serves all items. Each item fetches daily or monthly aggregated data for its
 * member and start date and exports it as an image. Setup failures stop the run, while a failure
 * in one item is logged and the loop moves on.
 */
using System;
using System.Collections.Generic;

namespace CyriNiaReportOutputImage
{
    class Program
    {
        static void Main(string[] args)
        {
            // Directory setup must succeed before SavePath is used; a failure ends the run without
            // a log entry, since no database settings exist yet.
            if (CyriNiaReportLib.SharedData.InitDirectoryPath() != true){
                return;
            }

            CyriNiaReportLib.PostgresConf ConfDb;
            var MemberConf = new CyriNiaReportLib.ListMemberConf();
            List<CyriNiaReportLib.GroupRecord> GroupList;

            // The job file path is required, and an empty argument list ends the run silently.
            if (args.Length == 0){
                return;
            }

            ConfDb = new CyriNiaReportLib.PostgresConf();
            // Any result other than normal ends the run unlogged, because ErrorLog itself needs
            // ConfDb.
            if (ConfDb.Read(CyriNiaReportLib.SharedData.SavePath) != CyriNiaReportLib.Define.Return.normal){
                return;
            }

            try{
                // Member settings are loaded once and handed to every export; a failure is logged
                // as code 1600 and ends the run.
                MemberConf.GetMembersFromDb(ConfDb);
            }
            catch (Exception ex)
            {
                var mex = new CyriNiaReportLib.MdrException(DateTime.Now, 1600, ex.Message);
                CyriNiaReportLib.ErrorLog.SetError(ConfDb, mex);
                return;
            }

            try{
                // Only monthly exports use the group list; a failure is logged as code 1601 and
                // ends the run.
                GroupList = CyriNiaReportLib.GroupRecord.GetGroupList(ConfDb);
            }
            catch(Exception ex){
                var mex = new CyriNiaReportLib.MdrException(DateTime.Now, 1601, ex.Message);
                CyriNiaReportLib.ErrorLog.SetError(ConfDb, mex);
                return;
            }

            var jobFileName = args[0];
           
            // Created before the try so the catch blocks can pass its MemberID and RcvMailID to
            // the error log.
            var outDataItems = new CyriNiaReportLib.OutputData(ConfDb);

            // An empty path or missing file ends the run with no output and no log entry.
            if (String.IsNullOrEmpty(jobFileName) == false){
                if (System.IO.File.Exists(jobFileName)){
                    try{
                        //抽出条件を読み込む
                        outDataItems.Read(jobFileName);

                        // The using block disposes the connection after the loop, even when an
                        // exception escapes to the outer catch.
                        using (CyriNiaReportLib.MngrDb mngrDb = new CyriNiaReportLib.MngrDb(ConfDb)){
                            foreach (var item in outDataItems.Items){
                                // A MdrException is logged as is; any other exception is wrapped
                                // as code 1602. Either way the next item still runs.
                                try
                                {
                                    // A type that is neither daily nor monthly matches no case and
                                    // is skipped without output.
                                    switch (item.Type)
                                    {
                                        case CyriNiaReportLib.Define.TYPE_DAILY:
                                            {
                                                //指定された条件のデータベースの集計データを読み込む
                                                var lstDailyReport = CyriNiaReportLib.DailyReport.GetDailyReport(mngrDb, item.Interrogating.MemberId, item.Interrogating.StartDate);
                                                // A null or empty result writes no image and logs
                                                // nothing; only the first record of the list is
                                                // exported.
                                                if (lstDailyReport != null)
                                                {
                                                    if (lstDailyReport.Count != 0)
                                                    {
                                                        //画像ファイルにフォーマットする
                                                        var exportDailyReport = new CyriNiaReportLib.ExportDailyReport(ConfDb, item.Interrogating, MemberConf, lstDailyReport[0]);
                                                        exportDailyReport.ExportImage(item.GetImageFilePath(outDataItems.ImageExt), outDataItems.ImageFormatValue);
                                                    }

                                                }
                                                break;
                                            }
                                        case CyriNiaReportLib.Define.TYPE_MONTHLY:
                                            {
                                                //指定された条件のデータベースの集計データを読み込む
                                                var lstDailyReport = CyriNiaReportLib.DailyReport.GetMonthlyReport(mngrDb, item.Interrogating.MemberId, item.Interrogating.StartDate);
                                                if (lstDailyReport != null){
                                                    if (lstDailyReport.Count != 0){
                                                        //画像ファイルにフォーマットする
                                                        var exportMonthlyReport = new CyriNiaReportLib.ExportMonthlyReport(ConfDb, item.Interrogating, MemberConf, GroupList, lstDailyReport);
                                                        exportMonthlyReport.ExportImage(item.GetImageFilePath(outDataItems.ImageExt), outDataItems.ImageFormatValue);

                                                    }

                                                }
                                                break;
                                            }
                                    }


                                }
                                catch (CyriNiaReportLib.MdrException mex)
                                {
                                    CyriNiaReportLib.ErrorLog.SetError(ConfDb, mex, outDataItems.MemberID, outDataItems.RcvMailID);
                                }
                                catch (Exception ex)
                                {
                                    var mex = new CyriNiaReportLib.MdrException(DateTime.Now, 1602, ex.Message);
                                    CyriNiaReportLib.ErrorLog.SetError(ConfDb, mex, outDataItems.MemberID, outDataItems.RcvMailID);
                                }

                            }
                        }
                        
                    }
                    catch (Exception ex){
                        // Catches failures reading the job file or opening the connection, logged
                        // as code 1603; no items are processed after this.
                        var mex = new CyriNiaReportLib.MdrException(DateTime.Now, 1603, ex.Message);
                        CyriNiaReportLib.ErrorLog.SetError(ConfDb, mex, outDataItems.MemberID, outDataItems.RcvMailID);
                    }
                }
            }

              

        }
    }
}
