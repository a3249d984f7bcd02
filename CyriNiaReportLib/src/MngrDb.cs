/*
 * Wraps one Npgsql connection built from a PostgresConf. The constructor opens the connection and
 * Dispose closes it. Each Execute method attaches its command to this connection before running
 * it, so callers hold an instance in a using block and run commands only between creation and
 * disposal.
 */
using System;
using Npgsql;

namespace CyriNiaReportLib
{
	/// <summary>
	/// データベース接続管理クラス
	/// </summary>
	public class MngrDb : IDisposable
	{
		protected NpgsqlConnection m_connection;
		protected PostgresConf m_db_conf;

		public MngrDb(PostgresConf db_conf)
		{
			m_db_conf = db_conf;
			OpenDatabase();
		}

		// このクラスが使用している(しなくなった)リソースの解放
		public void Dispose()
		{
			CloseDatabase();
		}

		//=============================================================================

		private static string GetConnectionString(PostgresConf db_conf)
		{
			// The database name comes from the static PostgresConf.DbName, not from the instance,
			// so every configuration targets the same database name; Ssl switches Sslmode between
			// Require and Disable.
			string conn_str;

			conn_str  = "Server="   + db_conf.Server;
			conn_str += ";Port="    + db_conf.Port;
			conn_str += ";User Id=" + db_conf.User;
			conn_str += ";Password=" + db_conf.Password;
			conn_str += ";Sslmode=";
			conn_str += db_conf.Ssl ? "Require" : "Disable";
			conn_str += ";Database=" + PostgresConf.DbName;

			return conn_str;
		}

		private void OpenDatabase()
		{
			string conn_str = GetConnectionString(m_db_conf);

			m_connection = new NpgsqlConnection(conn_str);

			try
			{
				m_connection.Open();
			}
			catch (NpgsqlException e)
			{
				// Clearing the field leaves CloseDatabase nothing to close.
				m_connection = null;
				throw e;
			}
		}

		private void CloseDatabase()
		{
			if (m_connection != null)
			{
				m_connection.Close();
				m_connection.Dispose();
				m_connection = null;
			}
		}

		public int ExecuteNonQuery(NpgsqlCommand cmd)
		{
			// Binds the caller's command to this connection, so the command can be built without
			// one and run here.
			cmd.Connection = m_connection;
			
			return cmd.ExecuteNonQuery();
		}

		public int ExecuteNonQuery(string query)
		{
			int num = 0;

			using (NpgsqlCommand cmd = new NpgsqlCommand(query, m_connection))
			{
				num = cmd.ExecuteNonQuery();
			}

			return num;
		}

		public object ExecuteScalar(NpgsqlCommand cmd)
		{
			cmd.Connection = m_connection;

			return cmd.ExecuteScalar();
		}

		public object ExecuteScalar(string query)
		{
			object obj = null;

			using (NpgsqlCommand cmd = new NpgsqlCommand(query, m_connection))
			{
				obj = cmd.ExecuteScalar();
			}

			return obj;
		}

		public NpgsqlDataReader ExecuteReader(NpgsqlCommand cmd)
		{
			cmd.Connection = m_connection;

			return cmd.ExecuteReader();
		}

		public NpgsqlDataReader ExecuteReader(string query)
		{
			NpgsqlDataReader reader = null;

			using (NpgsqlCommand cmd = new NpgsqlCommand(query, m_connection))
			{
				reader = cmd.ExecuteReader();
			}

			return reader;
		}
						
		public bool ExistTable(string table_name)
		{
			object obj = null;

			using (NpgsqlCommand cmd = new NpgsqlCommand())
			{
				string query;

				// relkind 'r' limits the match to ordinary tables, and no schema is filtered, so a
				// table of that name in any schema counts. ExecuteScalar yields null when no row
				// matches, which becomes false.
				query = "SELECT relname FROM pg_class WHERE relkind = 'r' AND relname = :table_name;";
				cmd.CommandText = query;

				NpgsqlParameter np = new NpgsqlParameter("table_name", NpgsqlTypes.NpgsqlDbType.Varchar);
				np.Value = table_name;
				cmd.Parameters.Add(np);

				obj = this.ExecuteScalar(cmd);
			}

			return !(obj == null);
		}

		/// <summary>
		/// Opens and immediately closes a separate connection, and returns false on any exception
		/// instead of throwing.
		/// </summary>
		public static bool ConnectionCheck(PostgresConf db_conf)
		{
			bool result = true;

			string conn_str = GetConnectionString(db_conf);

			
			try
			{
				using (NpgsqlConnection conn = new NpgsqlConnection(conn_str))
				{
					conn.Open();
				}
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}
	}
}
