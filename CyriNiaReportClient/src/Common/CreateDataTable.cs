/*
 * Builds an empty DataTable named SendLog with six string columns: TimeStamp, Day, Time, UserID,
 * Title and Main.
 */
using System.Data;

namespace CyriNiaReportClient.Common
{
    public class CreateDataTable
    {
        /// <summary>
        /// 送信ログのデータテーブル用
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMailSendLogTable()
        {
            // Each call returns a new table with no rows, so no rows are shared between callers.
            return new DataTable("SendLog")
            {
                Columns =
                {
                    { "TimeStamp", typeof(string) },
                    { "Day", typeof(string) },
                    { "Time", typeof(string) },
                    { "UserID",typeof(string) },
                    { "Title", typeof(string) },
                    { "Main",typeof(string) }
                }
            };
        }
    }
}
