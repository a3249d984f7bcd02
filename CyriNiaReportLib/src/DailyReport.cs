/*
 * Parses a plain-text daily work report into per-subject work records with eight time slots each,
 * and inserts, replaces or deletes that report in two PostgreSQL tables: one header row per member
 * and day, and one detail row per record. ExtractData shares the reader, the current line and the
 * line counter with its caller through ref parameters, and it signals with its return code where
 * the caller should continue. SetDB opens a MngrDb, looks up any existing header with SearchDlyId,
 * then runs InsertSelf and/or DeleteData inside one transaction. The static getters read header
 * rows first, then call GetDailyReportDetails once per header to load its detail rows, optionally
 * filtered by subject. Times are floats in memory and hundredths in smallint columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using Npgsql;
using System.Data.Common;

namespace CyriNiaReportLib
{
    /// <summary>
    /// One member's records for one date, plus the id of the received mail the report came from; a
    /// report built for parsing starts with an empty record list that ExtractData fills.
    /// </summary>
    public class DailyReport
    {
        /// <summary>
        /// SearchDlyId, DeleteData and the getters read this table's columns by position: 0 dly_id,
        /// 1 mem_id, 2 dly_date, 3 rcv_mail_id.
        /// </summary>
        private static readonly string c_daily_report_table = "dly_reports";
        /// <summary>
        /// Every reader of the header table skips rows whose field count differs from this value,
        /// so a schema change there must update it.
        /// </summary>
        private static readonly int c_daily_report_table_column_count = 4;//dly_id, mem_id, dly_date, rcv_mail_id

        /// <summary>
        /// InsertSelf writes this table positionally with no column list, so its column order must
        /// be dly_id, subject, memo, then t0 through t7.
        /// </summary>
        private static readonly string c_daily_report_detail_table = "dly_report_details";
        /// <summary>
        /// GetDailyReportDetails ignores detail rows with any other field count and reads columns 3
        /// onward into the eight time slots.
        /// </summary>
        private static readonly int c_daily_report_detail_table_column_count = 11;//dly_id, top_rank_category, memo, t0, t1, ... t7

        int m_member_id;
        DateTime m_date;
        int m_rcv_mail_id;
        /// <summary>
        /// The second constructor stores the caller's list reference as is, and ExtractData appends
        /// to this list.
        /// </summary>
        List<WorkRecord> m_works;

        public DailyReport(int number, DateTime date, int rcv_mail_id)
        {
            m_member_id = number;
            m_date = date;
            m_rcv_mail_id = rcv_mail_id;
            m_works = new List<WorkRecord>();
        }
        /// <summary>
        /// Used by GetDailyReportDetails to wrap records read back from the database.
        /// </summary>
        public DailyReport(int number, DateTime date, int rcv_mail_id, List<WorkRecord> works)
        {
            m_member_id = number;
            m_date = date;
            m_rcv_mail_id = rcv_mail_id;
            m_works = works;
        }

        public int MemberId
        {
            get { return m_member_id; }
        }
        public DateTime Date
        {
            get { return m_date; }
        }
        public List<WorkRecord> Works
        {
            get { return m_works; }
        }
        public int RcvMailId
        {
            get { return m_rcv_mail_id; }
        }

        public int ExtractData(StringReader sreader, ref string cur_line, ref bool sum_differs, ref int line_no, ref string error_message, ref string warning_message)
        {
            // Set by a "//" line and checked after the switch, so the loop leaves with cur_line
            // still holding "//" and line_no not advanced.
            bool break_loop = false;
            // Running total of every time read from W lines so far, including times later dropped
            // for a bad flag, for exceeding 326, or because another pair on the same line failed;
            // it is never reset between S lines.
            float line_sum_of_work_time = 0.0f;
            List<String> subject_list = new List<String>();//同一件名のデータが含まれているか確認するためのリスト

            // Advances past the line the caller already holds, so the first line read here gets
            // the next number.
            line_no++;

            for (cur_line = sreader.ReadLine(); cur_line != null; cur_line = sreader.ReadLine(), line_no++)
            {
                // Trimming lets indented lines match; blank lines are skipped without any message.
                cur_line = cur_line.Trim();
                if (cur_line.Length > 0)
                {
                    Match rgx;
                    string subject;
                    string memo;
                    float[] work_times;
                    string msg;
                    float stated_work_time_sum;
                    float work_time;

                    // Lines starting with anything but S, R, / or W are ignored silently, as are S
                    // and R lines that fail their pattern.
                    switch (cur_line[0])
                    {
                        case 'S':
                            // Groups 2, 3 and 4 are the three alternatives of the number pattern,
                            // and exactly one of them captures on a match. The text after an
                            // optional comma is accepted but not used.
                            rgx = Regex.Match(cur_line,
                                              "^S" + Define.Regex.Space
                                              + @"(([0-9]+.[0-9]*)|([0-9]*.[0-9]+)|([0-9]+)"
                                              + Define.Regex.Space + ")(," + Define.Regex.Space + @"([^\n]+))?$");
                            if (rgx.Success)
                            {
                                stated_work_time_sum = 0.0f;
                                // If no alternative captured, the stated total stays 0.
                                if (rgx.Groups[2].Value != "")
                                    stated_work_time_sum = Convert.ToSingle(rgx.Groups[2].Value);
                                else if (rgx.Groups[3].Value != "")
                                    stated_work_time_sum = Convert.ToSingle(rgx.Groups[3].Value);
                                else if (rgx.Groups[4].Value != "")
                                    stated_work_time_sum = Convert.ToSingle(rgx.Groups[4].Value);

                                // Exact float comparison against the running total: records of 2.5
                                // and 5.5 add up to 8.0, so a stated 8 gives false. Only the last
                                // S line's result survives in sum_differs.
                                sum_differs = (line_sum_of_work_time != stated_work_time_sum);
                            }
                            break;
                        case 'R':
                            // An R line carrying a number and an eight-digit date after Y ends
                            // this report. It is not consumed here; it stays in cur_line for the
                            // caller.
                            rgx = Regex.Match(cur_line,
                                              "^" + Define.Regex.Space + @"[R]" + Define.Regex.Space + @"([0-9]+)" + Define.Regex.Space + ","
                                              + Define.Regex.Space + @"[Y]" + Define.Regex.Space + @"([0-9]{4})([0-9]{2})([0-9]{2})"
                                              + Define.Regex.Space + @"$");
                            if (rgx.Success)
                            {
                                return 1;
                            }
                            break;
                        case '/':
                            if (cur_line == "//")
                            {
                                break_loop = true;
                            }
                            else if (cur_line == "/*")
                            {
                                return 2;
                            }
                            break;
                        case 'W':
                            // Group 2 is the subject, which cannot contain commas; group 4 is the
                            // optional memo after M and is "" when absent; group 5 is the rest of
                            // the line, which holds the flag and time pairs.
                            rgx = Regex.Match(cur_line,
                                              "^W(" + Define.Regex.Space + ")?" + @"([^\n,]+),(" + Define.Regex.Space
                                              + "M" + Define.Regex.Space + @"([^\n,]+),)?" + Define.Regex.Space + @"([^\n]+)$");
                            if (rgx.Success)
                            {
                                subject = rgx.Groups[2].Value.Trim();
                                memo = rgx.Groups[4].Value;
                                // One slot per flag letter; letters not given leave their slot at
                                // 0.
                                work_times = Enumerable.Repeat(0.0f, 8).ToArray();

                                // subject_list stays sorted because new subjects are inserted at
                                // ~index, the complement of a negative BinarySearch result. A
                                // repeated subject only adds an error, and parsing of its times
                                // continues.
                                int index = subject_list.BinarySearch(subject);

                                if (index < 0)
                                {
                                    subject_list.Insert(~index, subject);
                                }
                                else
                                {
                                    error_message += String.Format("{0} 行目: 件名'{1}'が重複して入力されています。\n", line_no, subject);
                                }

                                // cur_line now holds the unparsed remainder. Each pass consumes
                                // one flag and time pair and replaces cur_line with group 6, the
                                // text after the next comma. With a remainder holding B 2.5 then A
                                // 1, the first pass puts 2.5 in slot 0 and leaves the A pair; the
                                // second puts 1 in slot 1 and leaves "", which ends the loop.
                                cur_line = rgx.Groups[5].Value;
                                msg = "";
                                do
                                {
                                    if (cur_line.Length > 0)
                                    {
                                        // [A-Z] accepts any capital letter; which letters are
                                        // valid is decided by the switch below.
                                        rgx = Regex.Match(cur_line, "^[A-Z]" + Define.Regex.Space + @"(([0-9]+.[0-9]*)|([0-9]*.[0-9]+)|([0-9]+)" + Define.Regex.Space + ")(," + Define.Regex.Space + @"([^\n]+))?$");
                                        work_time = 0.0f;
                                        if (rgx.Success)
                                        {
                                            // Same three number alternatives as on the S line;
                                            // only one captures.
                                            if (rgx.Groups[2].Value != "")
                                                work_time = Convert.ToSingle(rgx.Groups[2].Value);
                                            else if (rgx.Groups[3].Value != "")
                                                work_time = Convert.ToSingle(rgx.Groups[3].Value);
                                            else if (rgx.Groups[4].Value != "")
                                                work_time = Convert.ToSingle(rgx.Groups[4].Value);

                                            line_sum_of_work_time += work_time;//1行の合計を計算
                                        }
                                        else
                                        {
                                            // A malformed pair stops parsing this line, but times
                                            // from earlier pairs have already been added to the
                                            // running total.
                                            msg += String.Format("{0} 行目: 業務フラグと業務時間のフォーマットが違います。\n", line_no);
                                            break;
                                        }

                                        // An over-limit time is only a warning: its slot keeps 0
                                        // and the record can still be stored. At the limit, 326
                                        // becomes 32600 hundredths in InsertSelf, which is within
                                        // the smallint maximum of 32767.
                                        if (work_time > 326)
                                        {
                                            warning_message += String.Format("{0} 行目: 件名'{1}' 業務フラグ'{2}'の業務時間が無効な値です。※326を超える時間を登録することはできません。\n", line_no, subject, cur_line[0]);
                                        }
                                        else
                                        {
                                            // Flag letters map to slots B 0, A 1, E 2, D 3, C 4, T
                                            // 5, P 6, F 7, and these slots become detail columns
                                            // t0 to t7. A repeated letter overwrites its slot, but
                                            // both times still count toward the running total.
                                            switch (cur_line[0])
                                            {
                                                case 'B':
                                                    work_times[0] = work_time;
                                                    break;
                                                case 'A':
                                                    work_times[1] = work_time;
                                                    break;
                                                case 'E':
                                                    work_times[2] = work_time;
                                                    break;
                                                case 'D':
                                                    work_times[3] = work_time;
                                                    break;
                                                case 'C':
                                                    work_times[4] = work_time;
                                                    break;
                                                case 'T':
                                                    work_times[5] = work_time;
                                                    break;
                                                case 'P':
                                                    work_times[6] = work_time;
                                                    break;
                                                case 'F':
                                                    work_times[7] = work_time;
                                                    break;
                                                default:
                                                    // An unknown letter is recorded as an error, and
                                                    // parsing moves on to the next pair.
                                                    msg += String.Format("{0} 行目: 業務フラグが無効な値です。\n", line_no);
                                                    break;
                                            }
                                        }
                                        cur_line = rgx.Groups[6].Value;
                                    }
                                    else
                                    {
                                        msg += String.Format("{0} 行目: 業務フラグおよび業務時間が見つかりません。\n", line_no);
                                        break;
                                    }
                                } while (cur_line != "");

                                // Any error on the line drops the whole record, so m_works gets
                                // only lines whose every pair parsed with a known flag.
                                if (msg != "")
                                {
                                    error_message += msg;
                                }
                                else
                                {
                                    m_works.Add(new WorkRecord(subject, memo, work_times));
                                }
                            }
                            else
                            {
                                error_message += String.Format("{0} 行目: 業務データのフォーマットが違います。\n", line_no);
                            }
                            break;
                    }
                }
                if (break_loop)
                    break;
            }
            // Reached at end of input or after a "//" line.
            return 0;
        }

        /// <summary>
        /// Applies this report as db_mnp says. Insert requires that no header exists for this
        /// member and date; update and delete require one. Update deletes the old rows and inserts
        /// fresh ones, so the header receives a new generated dly_id. Failures leave as
        /// MdrException: 301 to 303 for those existence checks, 304 for Npgsql errors, 305 for
        /// other exceptions, and 306 or 307 from InsertSelf and DeleteData.
        /// </summary>
        public void SetDB(PostgresConf db_conf, Define.DbMnp db_mnp)
        {
            try
            {
                //オブジェクトはusingで宣言して、
                //例外に関わらず、DBを解放させる
                using (MngrDb mngr_db = new MngrDb(db_conf))
                {
                    // The lookup runs before BEGIN, outside the transaction; its failures go
                    // straight to the outer handlers.
                    var data_id = SearchDlyId(mngr_db, m_member_id, m_date);
                    try
                    {
                        // InsertSelf and DeleteData issue LOCK statements, which PostgreSQL
                        // accepts only inside a transaction block, so they must run after this
                        // BEGIN. Their locks are held until COMMIT or ROLLBACK.
                        mngr_db.ExecuteNonQuery("BEGIN;");

                        // A db_mnp value matching none of the three branches commits an empty
                        // transaction.
                        if (db_mnp == Define.DbMnp.insert)
                        {
                            if (data_id == -1)
                            {
                                //既にデータが登録されていないか確認
                                InsertSelf(mngr_db);
                            }
                            else
                            {
                                throw new MdrException(301, String.Format("日付'{0}'の日報は既に登録されています。", m_date.ToShortDateString()));
                            }
                        }
                        else if (db_mnp == Define.DbMnp.update)
                        {
                            if (data_id >= 0)
                            {
                                DeleteData(mngr_db, data_id);
                                InsertSelf(mngr_db);
                            }
                            else
                            {
                                throw new MdrException(302, "この日付の日報を更新しようとしましたが、データが見つかりませんでした。");
                            }
                        }
                        else if (db_mnp == Define.DbMnp.delete)
                        {
                            if (data_id >= 0)
                            {
                                DeleteData(mngr_db, data_id);
                            }
                            else
                            {
                                throw new MdrException(303, "この日付の日報を削除しようとしましたが、データが見つかりませんでした。");
                            }
                        }

                        mngr_db.ExecuteNonQuery("COMMIT;");

                    }
                    catch (MdrException e)
                    {
                        // InsertSelf and DeleteData wrap every failure in MdrException, so any
                        // failure inside them lands here, and partial writes such as a deleted but
                        // not re-inserted report are undone before rethrowing.
                        mngr_db.ExecuteNonQuery("ROLLBACK WORK;");
                        throw e;
                    }
                }
            }
            catch (NpgsqlException e)
            {
                throw new MdrException(304, e.Message);
            }
            catch (MdrException e)
            {
                // Passed through unchanged so the specific code from inside is kept instead of
                // becoming 305.
                throw e;
            }
            catch (Exception e)
            {
                throw new MdrException(305, e.Message);
            }
        }

        /// <summary>
        /// Inserts the header row, takes the generated id from RETURNING, then inserts one detail
        /// row per record under that id. Any failure becomes MdrException 306; undoing partial work
        /// is left to SetDB's transaction.
        /// </summary>
        private void InsertSelf(MngrDb data_base)
        {
            int dly_id = 0;
            try
            {
                // Holds an exclusive lock on the header table until the transaction ends, so no
                // other session reads or writes it in the meantime.
                data_base.ExecuteNonQuery("LOCK " + c_daily_report_table + " IN ACCESS EXCLUSIVE MODE;");
                // DEFAULT lets the database generate dly_id; values are bound through :name
                // parameters.
                var dly_command_text = "INSERT INTO " + c_daily_report_table +
                    "(" + "dly_id" + ", " + "mem_id" + "," + "dly_date" + "," + "rcv_mail_id" + ")" +
                    "VALUES(DEFAULT, " + ":" + "mem_id" + "," + ":" + "date" + "," + ":" + "rcv_mail_id" + ") " +
                    "RETURNING " + "dly_id" + ";";
                using (NpgsqlCommand dly_command = new NpgsqlCommand())
                {
                    dly_command.CommandText = dly_command_text;
                    var param = new NpgsqlParameter("mem_id", NpgsqlTypes.NpgsqlDbType.Integer);
                    param.Value = m_member_id;
                    dly_command.Parameters.Add(param);
                    param = new NpgsqlParameter("date", NpgsqlTypes.NpgsqlDbType.Date);
                    param.Value = m_date;
                    dly_command.Parameters.Add(param);
                    param = new NpgsqlParameter("rcv_mail_id", NpgsqlTypes.NpgsqlDbType.Integer);
                    param.Value = m_rcv_mail_id;
                    dly_command.Parameters.Add(param);

                    // ExecuteScalar yields the single RETURNING value, cast to int.
                    dly_id = (int)data_base.ExecuteScalar(dly_command);
                }

                // With an empty m_works only the header row is written; GetDailyReportDetails then
                // returns null for that report, so the getters leave it out.
                foreach (var work in m_works)
                {
                    using (NpgsqlCommand detail_command = new NpgsqlCommand())
                    {
                        // The positional VALUES list must follow the detail table's column order,
                        // matching the 11-column count above.
                        string detail_command_text = "INSERT INTO " + c_daily_report_detail_table + " " +
                            "VALUES(:" + "dly_id" + ", " + ":" + "subject" + ", " + ":" + "memo" + ", " +
                            ":" + "t0" + ", " + ":" + "t1" + ", " + ":" + "t2" + ", " + ":" + "t3" + ", " + ":" + "t4" + ", " +
                            ":" + "t5" + ", " + ":" + "t6" + ", " + ":" + "t7" +
                            ");";
                        detail_command.CommandText = detail_command_text;
                        var p = new NpgsqlParameter("dly_id", NpgsqlTypes.NpgsqlDbType.Integer);
                        p.Value = dly_id;
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("subject", NpgsqlTypes.NpgsqlDbType.Text);
                        p.Value = work.Subject;
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("memo", NpgsqlTypes.NpgsqlDbType.Text);
                        p.Value = work.Memo;
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t0", NpgsqlTypes.NpgsqlDbType.Smallint);
                        // Times are stored as hundredths: 2.5 becomes 250. The cast truncates
                        // toward zero, and GetDailyReportDetails divides by 100 to read the value
                        // back.
                        p.Value = (short)(work.WorkTimes[0] * 100);
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t1", NpgsqlTypes.NpgsqlDbType.Smallint);
                        p.Value = (short)(work.WorkTimes[1] * 100);
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t2", NpgsqlTypes.NpgsqlDbType.Smallint);
                        p.Value = (short)(work.WorkTimes[2] * 100);
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t3", NpgsqlTypes.NpgsqlDbType.Smallint);
                        p.Value = (short)(work.WorkTimes[3] * 100);
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t4", NpgsqlTypes.NpgsqlDbType.Smallint);
                        p.Value = (short)(work.WorkTimes[4] * 100);
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t5", NpgsqlTypes.NpgsqlDbType.Smallint);
                        p.Value = (short)(work.WorkTimes[5] * 100);
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t6", NpgsqlTypes.NpgsqlDbType.Smallint);
                        p.Value = (short)(work.WorkTimes[6] * 100);
                        detail_command.Parameters.Add(p);
                        p = new NpgsqlParameter("t7", NpgsqlTypes.NpgsqlDbType.Smallint);
                        p.Value = (short)(work.WorkTimes[7] * 100);
                        detail_command.Parameters.Add(p);
                        data_base.ExecuteNonQuery(detail_command);
                    }
                }
            }
            catch (Exception e)
            {
                throw new MdrException(306, e.Message);
            }
        }

        /// <summary>
        /// Removes the detail rows for dly_id, then the header row matched by this object's member
        /// and date rather than by dly_id. Details go first, so no detail row outlives its header.
        /// Any failure becomes MdrException 307.
        /// </summary>
        private void DeleteData(MngrDb data_base, int dly_id)
        {
            try
            {
                data_base.ExecuteNonQuery("LOCK " + c_daily_report_detail_table + " IN ACCESS EXCLUSIVE MODE;");
                string command = String.Format("DELETE FROM {0} WHERE dly_id = {1};", c_daily_report_detail_table, dly_id);
                data_base.ExecuteNonQuery(command);

                data_base.ExecuteNonQuery("LOCK " + c_daily_report_table + " IN ACCESS EXCLUSIVE MODE;");
                // The date is written as a yyyy/MM/dd text literal that PostgreSQL compares
                // against the dly_date column.
                command = String.Format("DELETE FROM {0} WHERE mem_id = {1} AND dly_date = '{2}';", c_daily_report_table, m_member_id, m_date.ToString("yyyy/MM/dd"));
                data_base.ExecuteNonQuery(command);
            }
            catch (Exception e)
            {
                throw new MdrException(307, e.Message);
            }
        }

        /// <summary>
        /// Returns dly_id from the first header row for the member and date. It returns -1 when
        /// there is no row or when the field count is not four, and SetDB treats -1 as no existing
        /// report.
        /// </summary>
        public static int SearchDlyId(MngrDb data_base, int mem_id, DateTime date)
        {
            int daily_id = -1;

            string command = String.Format("SELECT * FROM {0} WHERE mem_id = {1} AND dly_date = '{2}';", c_daily_report_table,
                                                                                                        mem_id, date.ToString("yyyy/MM/dd"));
            using (NpgsqlDataReader daily_reports = data_base.ExecuteReader(command))
            {
                if (daily_reports.Read() && daily_reports.FieldCount == c_daily_report_table_column_count)
                {
                    // Column 0 is dly_id; any further rows for the same member and date are not
                    // read.
                    daily_id = (int)daily_reports[0];
                }
            }

            return daily_id;
        }

        //! 指定した日付の日報情報を取得
        /*!
          \param[in] data_base データベースオブジェクト
          \param[in] mem_id 社員ID
          \param[in] work_date 検索する日付オブジェクト
          \return 指定した日付の日報情報
        */
        public static List<DailyReport> GetDailyReport(MngrDb data_base, int mem_id, DateTime work_date )
        {
            // Unlike the monthly getters, this returns an empty list, never null, when nothing is
            // found.
            List<DailyReport> result = new List<DailyReport>();

            // Missing tables raise a plain Exception, not MdrException.
            if (!data_base.ExistTable(c_daily_report_table))
                throw new Exception("日報テーブルが見つかりません。\n");
            if (!data_base.ExistTable(c_daily_report_detail_table))
                throw new Exception("日報詳細テーブルが見つかりません。\n");
            
            string command = "";
            // A mem_id of -1 selects every member's report for the date.
            if (mem_id == -1)
            {
                command = String.Format("SELECT * FROM {0} WHERE dly_date = '{1}';", c_daily_report_table,
                                                                                     work_date.ToString("yyyy/MM/dd"));
            }
            else
            {
                command = String.Format("SELECT * FROM {0} WHERE mem_id = {1} AND dly_date = '{2}';", c_daily_report_table,
                                                                                                        mem_id, work_date.ToString("yyyy/MM/dd"));
            }

            List<int> dly_id_list = new List<int>();
            List<int> mem_id_list = new List<int>();
            List<int> rcv_mail_id_list = new List<int>();
            // Header fields are collected into parallel lists, and this reader is disposed before
            // any detail query runs on the same MngrDb, so only one reader is open at a time.
            using (NpgsqlDataReader daily_reports = data_base.ExecuteReader(command))
            {
                while (daily_reports.Read())//一応複数データベースに入っているケースを考えて
                {
                    if (daily_reports.FieldCount == c_daily_report_table_column_count)
                    {
                        dly_id_list.Add((int)daily_reports[0]);
                        mem_id_list.Add((int)daily_reports[1]);
                        rcv_mail_id_list.Add((int)daily_reports[3]);
                    }
                }
            }

            // GetDailyReportDetails returns null for a report that has no matching detail rows,
            // and that report is left out.
            for (int i = 0; i < dly_id_list.Count; i++)
            {
                DailyReport daily_report = GetDailyReportDetails(data_base, mem_id_list[i], dly_id_list[i], rcv_mail_id_list[i], work_date);
                if (daily_report != null)
                {
                    result.Add(daily_report);
                }
            }
            return result;
        }

        //! 日報の詳細を取得
        /*!
          \param[in] date_base データベースオブジェクト
          \param[in] mem_id 社員ID
          \param[in] dly_id 日報ID
          \param[in] rcv_mail_id 受信したメールのID
          \param[in] work_date 作業日
          \return 日報オブジェクト
        */
        private static DailyReport GetDailyReportDetails(MngrDb data_base, int mem_id, int dly_id, int rcv_mail_id, DateTime work_date)
        {
            // With search type nothing and a null word, every detail row is kept.
            return GetDailyReportDetails(data_base, mem_id, dly_id, rcv_mail_id, work_date, Interrogating.SearchTypes.nothing, null);
        }

        //! 日報の詳細を取得
        /*!
          \param[in] data_base データベースオブジェクト
          \param[in] mem_id 社員ID
          \param[in] dly_id 日報ID
          \param[in] work_date 作業日
          \param[in] target_word サブジェクト
          \param[in] search_type サブジェクトで検索する検索タイプ
          \return 日報オブジェクト
        */
        private static DailyReport GetDailyReportDetails(MngrDb data_base, int mem_id, int dly_id, int rcv_mail_id,
                                                         DateTime work_date, Interrogating.SearchTypes search_type, string target_word)
        {
            // Stays null when no detail row matches; callers use this to drop the report.
            DailyReport daily_report = null;

            List<WorkRecord> works = new List<WorkRecord>();
            string regex = null;
            // A null or empty target_word leaves regex null, which lets everything through in the
            // wildcard case below.
            if (!String.IsNullOrEmpty(target_word))
            {
                if (search_type == Interrogating.SearchTypes.contain)
                {
                    // For contain, the regex is not used; filtering is a substring test with
                    // Contains.
                    regex = target_word;
                }
                else if (search_type == Interrogating.SearchTypes.wildcard)
                {
                    // Each character of target_word goes through
                    // Define.Regex.WildCardMatchEvaluator, and the result is anchored with ^ and
                    // $, so the whole trimmed subject must match.
                    regex = '^' + Regex.Replace(target_word, ".", Define.Regex.WildCardMatchEvaluator) + '$';
                }
            }

            string command = String.Format("SELECT * FROM {0} WHERE dly_id = {1};", c_daily_report_detail_table, dly_id);
            using (NpgsqlDataReader query_work_detail = data_base.ExecuteReader(command))
            {
                while (query_work_detail.Read())
                {
                    if (query_work_detail.FieldCount == c_daily_report_detail_table_column_count)
                    {
                        // Subjects are trimmed both for matching and in the returned record.
                        string subject = (string)query_work_detail[1];
                        subject = subject.Trim();

                        bool is_match = true;
                        // Search types other than contain and wildcard keep every row.
                        if (search_type == Interrogating.SearchTypes.contain)
                        {
                            is_match = subject.Contains(target_word);
                        }
                        else if (search_type == Interrogating.SearchTypes.wildcard)
                        {
                            is_match = String.IsNullOrEmpty(regex) || Regex.IsMatch(subject, regex);
                        }

                        if (is_match)
                        {
                            string memo = (string)query_work_detail[2];
                            float[] work_times = Enumerable.Repeat(0.0f, 8).ToArray();
                            try
                            {
                                // Columns 3 to 10 fill slots 0 to 7, so a stored 250 reads back as
                                // 2.5. A failed cast is printed, the remaining slots stay 0, and
                                // the record is still added.
                                for (int i = 3, j = 0; i < query_work_detail.FieldCount; ++i, ++j)
                                {
                                    work_times[j] = (short)query_work_detail[i] / 100.0f;
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.ToString());
                            }
                            WorkRecord wr = new WorkRecord(subject, memo, work_times);
                            works.Add(wr);
                        }
                    }

                }
            }
            if (works.Count > 0)
            {
                // The date passed in by the caller becomes the report's date.
                daily_report = new DailyReport(mem_id, work_date, rcv_mail_id, works);
            }
            return daily_report;
        }

        //---------------------------//
        //月毎の集計用                 //
        //---------------------------//

        //! 指定した月の日報の詳細をすべて取得
        /*!
          \param[in] data_base データベースオブジェクト
          \param[in] mem_id 社員ID
          \param[in] work_date 指定した月
          \return 指定した月の日報の情報リスト
        */
        public static List<DailyReport> GetMonthlyReport(MngrDb data_base, int mem_id, DateTime work_date)
        {
            // Returns null, not an empty list, when no report has any detail rows; callers must
            // check for null.
            List<DailyReport> result = null;
            if (!data_base.ExistTable(c_daily_report_table))
                throw new Exception("日報テーブルが見つかりません。\n");
            if (!data_base.ExistTable(c_daily_report_detail_table))
                throw new Exception("日報詳細テーブルが見つかりません。\n");

            List<int> dly_id_list = new List<int>();
            List<DateTime> date_list = new List<DateTime>();
            List<int> rcv_mail_id_list = new List<int>();
            // to_char with yyyymm renders dly_date as six digits, four for the year and two for
            // the month, and compares them with work_date's yyyyMM form. Only work_date's year and
            // month matter.
            string command = String.Format("SELECT * FROM {0} WHERE (mem_id = {1}) AND (to_char(dly_date ,'yyyymm') = '{2}');",
                                            c_daily_report_table, mem_id, work_date.ToString("yyyyMM"));
            using (NpgsqlDataReader query_daily_reports = data_base.ExecuteReader(command))
            {
                while (query_daily_reports.Read())
                {
                    if (query_daily_reports.FieldCount == c_daily_report_table_column_count)
                    {
                        dly_id_list.Add((int)query_daily_reports[0]);
                        // Each header's own date is kept, so reports in the result carry their
                        // real day rather than work_date.
                        date_list.Add((DateTime)query_daily_reports[2]);
                        rcv_mail_id_list.Add((int)query_daily_reports[3]);
                    }
                }
            }

            for (int i = 0; i < dly_id_list.Count; ++i)
            {
                // No subject filter here, so each report holds all its detail rows.
                DailyReport daily_report = GetDailyReportDetails(data_base, mem_id, dly_id_list[i], rcv_mail_id_list[i], date_list[i]);
                if (daily_report != null)
                {
                    if (result == null)
                    {
                        result = new List<DailyReport>();
                    }
                    result.Add(daily_report);
                }
            }
            return result;
        }
        //! 指定した月の日報の詳細を検索
        /*!
          \param[in] data_base データベースオブジェクト
          \param[in] mem_id 社員ID
          \param[in] search_type サブジェクトで検索する検索タイプ
          \param[in] subject サブジェクト
          \param[in] work_date 指定した月
          \return 指定した月の日報の情報リスト
        */
        public static List<DailyReport> GetMonthlyReportDetails(MngrDb data_base, int mem_id,
                                                                Interrogating.SearchTypes search_type, string subject, DateTime work_date)
        {
            // Runs the same month query as GetMonthlyReport but filters detail rows by search_type
            // and subject. A report is kept only if at least one of its records matches, and it
            // holds only the matching records. Returns null when none match.
            List<DailyReport> result = null;
            if (!data_base.ExistTable(c_daily_report_table))
                throw new Exception("日報テーブルが見つかりません。\n");
            if (!data_base.ExistTable(c_daily_report_detail_table))
                throw new Exception("日報詳細テーブルが見つかりません。\n");

            List<int> dly_id_list = new List<int>();
            List<DateTime> date_list = new List<DateTime>();
            List<int> rcv_mail_id_list = new List<int>();
            string command = String.Format("SELECT * FROM {0} WHERE (mem_id = {1})"
                                            + " AND (to_char(dly_date ,'yyyymm') = '{2}');"
                                            , c_daily_report_table, mem_id, work_date.ToString("yyyyMM"));
            using (NpgsqlDataReader query_daily_reports = data_base.ExecuteReader(command))
            {
                while (query_daily_reports.Read())
                {
                    if (query_daily_reports.FieldCount == c_daily_report_table_column_count)
                    {
                        dly_id_list.Add((int)query_daily_reports[0]);
                        date_list.Add((DateTime)query_daily_reports[2]);
                        rcv_mail_id_list.Add((int)query_daily_reports[3]);
                    }
                }
            }

            for (int i = 0; i < dly_id_list.Count; ++i)
            {
                DailyReport daily_report = GetDailyReportDetails(data_base, mem_id, dly_id_list[i], rcv_mail_id_list[i], date_list[i], search_type, subject);
                if (daily_report != null)
                {
                    if (result == null)
                    {
                        result = new List<DailyReport>();
                    }
                    result.Add(daily_report);
                }
            }
            return result;
        }
        //! 指定した月の日報の詳細をすべて取得(指定した社員のみ)
        /*!
          \param[in] data_base データベースオブジェクト
          \param[in] search_type サブジェクトで検索する検索タイプ
          \param[in] subject サブジェクト
          \param[in] work_date 指定した月
          \param[in] member_list 検索する社員のリスト
          \return 指定した月の日報の情報リスト
        */
        public static List<DailyReport> GetMonthlyReportWithSubject(MngrDb data_base, Interrogating.SearchTypes search_type, string subject, DateTime work_date, List<MemberConf> member_list)
        {
            List<DailyReport> result = null;
            if (!data_base.ExistTable(c_daily_report_table))
                throw new Exception("日報テーブルが見つかりません。\n");
            if (!data_base.ExistTable(c_daily_report_detail_table))
                throw new Exception("日報詳細テーブルが見つかりません。\n");
            // An empty member list would produce an empty IN list, which PostgreSQL rejects, so it
            // is refused here first.
            if (member_list.Count == 0)
                throw new Exception("登録社員が居ません。社員を登録してください。。\n");

            List<int> dly_id_list = new List<int>();
            List<int> mem_id_list = new List<int>();
            List<DateTime> date_list = new List<DateTime>();
            List<int> rcv_mail_id_list = new List<int>();

            // Builds the member filter from MemberConf.Number; numbers 3, 7 and 12 give " (mem_id
            // IN (3,7,12))".
            string sqlin = " (mem_id IN (";
            for (int i = 0; i < member_list.Count; ++i)
            {
                MemberConf member = member_list[i];
                sqlin += member.Number.ToString();
                if (i != member_list.Count - 1)
                {
                    sqlin += ",";
                }
            }
            sqlin += "))";

            string command = String.Format("SELECT * FROM {0} WHERE (to_char(dly_date ,'yyyymm') = '{1}') AND {2};"
                                            , c_daily_report_table, work_date.ToString("yyyyMM"), sqlin);
            using (NpgsqlDataReader query_daily_reports = data_base.ExecuteReader(command))
            {
                while (query_daily_reports.Read())
                {
                    if (query_daily_reports.FieldCount == c_daily_report_table_column_count)
                    {
                        dly_id_list.Add((int)query_daily_reports[0]);
                        // The member id is taken from each row, because several members are
                        // queried at once.
                        mem_id_list.Add((int)query_daily_reports[1]);
                        date_list.Add((DateTime)query_daily_reports[2]);
                        rcv_mail_id_list.Add((int)query_daily_reports[3]);
                    }
                }
            }

            for (int i = 0; i < dly_id_list.Count; ++i)
            {
                DailyReport daily_report = GetDailyReportDetails(data_base, mem_id_list[i], dly_id_list[i], rcv_mail_id_list[i],
                                                                 date_list[i], search_type, subject);
                if (daily_report != null)
                {
                    if (result == null)
                    {
                        result = new List<DailyReport>();
                    }
                    result.Add(daily_report);
                }
            }
            return result;
        }
        //! 指定した全社員の日報の詳細をすべて取得
        /*!
          \param[in] data_base データベースオブジェクト
          \param[in] search_type サブジェクトで検索する検索タイプ
          \param[in] subject サブジェクト
          \param[in] start_date 検索期間の開始日
          \param[in] end_date 検索期間の終了日
          \param[in] member_list 検索する社員のリスト
          \return 指定した期間の日報の情報リスト
        */
        public static List<DailyReport> GetMonthlyReportWhole(MngrDb data_base, Interrogating.SearchTypes search_type, string subject, DateTime start_date, DateTime end_date, List<MemberConf> member_list)
        {
            // Selects by date range instead of by month. BETWEEN includes both start_date and
            // end_date. Detail rows are filtered by search_type and subject as in
            // GetMonthlyReportDetails, and the method returns null when nothing matches.
            List<DailyReport> result = null;
            if (!data_base.ExistTable(c_daily_report_table))
                throw new Exception("日報テーブルが見つかりません。\n");
            if (!data_base.ExistTable(c_daily_report_detail_table))
                throw new Exception("日報詳細テーブルが見つかりません。\n");
            if (member_list.Count == 0)
                throw new Exception("登録社員が居ません。社員を登録してください。。\n");

            List<int> dly_id_list = new List<int>();
            List<int> mem_id_list = new List<int>();
            List<DateTime> date_list = new List<DateTime>();
            List<int> rcv_mail_id_list = new List<int>();

            string sqlin = " (mem_id IN (";
            for (int i = 0; i < member_list.Count; ++i)
            {
                MemberConf member = member_list[i];
                sqlin += member.Number.ToString();
                if (i != member_list.Count - 1)
                {
                    sqlin += ",";
                }
            }
            sqlin += "))";

            // Both bounds are formatted as yyyy/MM/dd literals, and the member IN filter is
            // appended with AND.
            string command = String.Format("SELECT * FROM {0} WHERE (dly_date BETWEEN '{1}' AND '{2}') AND {3};"
                                           , c_daily_report_table, start_date.ToString("yyyy/MM/dd"), end_date.ToString("yyyy/MM/dd"), sqlin);
            using (NpgsqlDataReader query_daily_reports = data_base.ExecuteReader(command))
            {
                while (query_daily_reports.Read())
                {
                    if (query_daily_reports.FieldCount == c_daily_report_table_column_count)
                    {
                        dly_id_list.Add((int)query_daily_reports[0]);
                        mem_id_list.Add((int)query_daily_reports[1]);
                        date_list.Add((DateTime)query_daily_reports[2]);
                        rcv_mail_id_list.Add((int)query_daily_reports[3]);
                    }
                }
            }

            for (int i = 0; i < dly_id_list.Count; ++i)
            {
                DailyReport daily_report = GetDailyReportDetails(data_base, mem_id_list[i], dly_id_list[i], rcv_mail_id_list[i],
                                                                 date_list[i], search_type, subject);
                if (daily_report != null)
                {
                    if (result == null)
                    {
                        result = new List<DailyReport>();
                    }
                    result.Add(daily_report);
                }
            }
            return result;
        }
    }
}
