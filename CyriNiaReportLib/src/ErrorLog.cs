/*
 * Writes error records into the PostgreSQL "errors" table and reads them back by month. The public
 * SetError overloads unpack an MdrException, or each entry of an MdrExceptionList, and pass the
 * values to one private writer. That writer opens its own connection, locks the table and inserts
 * one row inside a transaction. GetErrorList runs on a connection the caller already holds, and
 * its ErrorLog objects get their fields only from query rows.
 */
using System;
using System.Collections.Generic;

using Npgsql;

namespace CyriNiaReportLib
{
	public class ErrorLog
	{
		private DateTime m_date;
		private int      m_err_num;
		private string   m_message;
		private int      m_rcv_mail_id;
		private int      m_mem_id;

		public DateTime Date
		{
			get { return m_date; }
		}

		public int ErrNum
		{
			get { return m_err_num; }
		}

		public string Message
		{
			get { return m_message; }
		}
		public int RcvMailId
		{
			get { return m_rcv_mail_id; }
		}
		public int MemberId
		{
			get { return m_mem_id; }
		}

		/// <summary>
		/// Neither a member nor a mail is known here, so both ids are stored as -1.
		/// </summary>
		public static void SetError(PostgresConf db_conf, MdrException err)
		{
			SetError(db_conf, err.Date, err.Num, err.Message, -1, -1);
		}

		public static void SetError(PostgresConf db_conf, MdrException err, int member_id)
		{
			SetError(db_conf, err.Date, err.Num, err.Message, member_id, -1);
		}

		public static void SetError(PostgresConf db_conf, MdrException err, int member_id, int mail_id)
		{
			SetError(db_conf, err.Date, err.Num, err.Message, member_id, mail_id);
		}

		/// <summary>
		/// Each entry gets its own connection and transaction, so if one insert throws, the loop
		/// stops and the entries before it stay committed.
		/// </summary>
		public static void SetError(PostgresConf db_conf, MdrExceptionList err_list)
		{
			for (int i = 0; i < err_list.ErrorCount; i++)
			{
				MdrError err = err_list[i];

				SetError(db_conf, err.Date, err.Num, err.Message, err.MemberId, err.MailId);
			}
		}

		/// <summary>
		/// Returns the affected row count. Anything thrown after the connection opens is rolled
		/// back and raised as MdrException 405, which the MdrException catch passes on unchanged.
		/// An NpgsqlException from opening the connection or from the rollback becomes 401, and any
		/// other exception becomes 402.
		/// </summary>
		private static int SetError(PostgresConf db_conf, DateTime date_time, int error_num, string message, int member_id, int mail_id)
		{
			int num = 0;

			try
			{
				using (MngrDb db = new MngrDb(db_conf))
				{
					try
					{
						//トランザクション開始
						db.ExecuteNonQuery("BEGIN;");
						// ACCESS EXCLUSIVE blocks every other session from reading or writing the
						// table until this transaction commits or rolls back.
						db.ExecuteNonQuery("LOCK " + c_error_log_table + " IN ACCESS EXCLUSIVE MODE;");

						// クエリ文を作る
						using (NpgsqlCommand cmd = new NpgsqlCommand())
						{
							string query;

							// No column list is given, so the table's columns must run date, error
							// number, message, mail id, member id; GetErrorList reads them back by
							// the same positions.
							query = "INSERT INTO " + c_error_log_table + " VALUES(:date,:err_id,:message,:mail_id,:mem_id);";

							cmd.CommandText = query;

							NpgsqlParameter np = new NpgsqlParameter("date", NpgsqlTypes.NpgsqlDbType.Timestamp);
							np.Value = date_time;
							cmd.Parameters.Add(np);

							np = new NpgsqlParameter("err_id", NpgsqlTypes.NpgsqlDbType.Integer);
							np.Value = error_num;
							cmd.Parameters.Add(np);

							np = new NpgsqlParameter("message", NpgsqlTypes.NpgsqlDbType.Varchar);
							np.Value = message;
							cmd.Parameters.Add(np);

							np = new NpgsqlParameter("mail_id", NpgsqlTypes.NpgsqlDbType.Integer);
							np.Value = mail_id;
							cmd.Parameters.Add(np);

							np = new NpgsqlParameter("mem_id", NpgsqlTypes.NpgsqlDbType.Integer);
							np.Value = member_id;
							cmd.Parameters.Add(np);
							
							num = db.ExecuteNonQuery(cmd);
						}

						//トランザクションの終了
						db.ExecuteNonQuery("COMMIT;");
					}
					catch (Exception e)
					{
						//エラーが発生したときはロールバック
						db.ExecuteNonQuery("ROLLBACK WORK;");
						throw new MdrException(405, e.Message);
					}

				}

				return num;
			}
			catch (NpgsqlException e)
			{
				throw new MdrException(401, e.Message);
			}
			catch (MdrException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new MdrException(402, e.Message);
			}
		}

		//========================================================================

		private static readonly string c_error_log_table = "errors";
		private static readonly int c_error_table_column_count = 5;

		/// <summary>
		/// Matches rows whose err_date falls in the year and month of date_time by comparing both
		/// as six-digit strings, e.g. March 2024 gives "202403" on each side. Returns null, not an
		/// empty list, when no row qualifies.
		/// </summary>
		public static List<ErrorLog> GetErrorList(MngrDb data_base, DateTime date_time)
		{
			List<ErrorLog> err_list = null;

			// クエリ文を作る
			string query;

			query = string.Format("SELECT * FROM {0} WHERE to_char(err_date ,'yyyymm') = :month;", c_error_log_table);

			using (NpgsqlCommand cmd = new NpgsqlCommand())
			{
				cmd.CommandText = query;

				NpgsqlParameter np = new NpgsqlParameter("month", NpgsqlTypes.NpgsqlDbType.Varchar);
				np.Value = date_time.ToString("yyyyMM");
				cmd.Parameters.Add(np);

				using(NpgsqlDataReader res = data_base.ExecuteReader(cmd))
				{
					while(res.Read())
					{
						// Rows with another column count are skipped; the casts below assume the
						// types that SetError writes.
						if(res.FieldCount == c_error_table_column_count)
						{
							ErrorLog err = new ErrorLog();

							err.m_date        = (DateTime)res[0];
							err.m_err_num     = (Int32)res[1];
							err.m_message     = (string)res[2];
							err.m_rcv_mail_id = (Int32)res[3];
							err.m_mem_id      = (Int32)res[4];

							if (err_list == null)
							{
								err_list = new List<ErrorLog>();
							}
							err_list.Add(err);
						}
					}
				}
			}

			return err_list;
		}
	}
}
