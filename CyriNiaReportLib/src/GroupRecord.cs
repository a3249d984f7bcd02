/*
 * Holds one row of the groups table, ordered by group number. GetGroupList loads every row sorted
 * by the first column.
 */
using System;
using System.Collections.Generic;
using Npgsql;

namespace CyriNiaReportLib
{
	/// <summary>
	/// グループ (groups テーブルの 1 行)。グループ番号で比較するので、ソート済みリストを BinarySearch できる。
	/// </summary>
	public class GroupRecord : IComparable
	{
		private static readonly string c_group_table = "groups";

		private int m_group_index;
		private string m_name;

		public GroupRecord(int group_index, string name)
		{
			m_group_index = group_index;
			m_name = name;
		}

		public string Name
		{
			get { return m_name; }
		}

		public int CompareTo(object obj)
		{
			GroupRecord rec = obj as GroupRecord;
			if (rec == null)
			{
				// Null or a non-GroupRecord makes this instance sort first.
				return -1;
			}

			// For example, group 3 compared with group 5 gives -2, so 3 sorts before 5.
			return m_group_index - rec.m_group_index;
		}

		// グループ番号順のグループ一覧
		public static List<GroupRecord> GetGroupList(PostgresConf db_conf)
		{
			List<GroupRecord> list = new List<GroupRecord>();

			using (MngrDb db = new MngrDb(db_conf))
			{
				using (NpgsqlDataReader dr = db.ExecuteReader("SELECT * FROM " + c_group_table + " ORDER BY 1;"))
				{
					while (dr.Read())
					{
						// Column 0 must be an int and column 1 a non-null string, or the cast
						// throws.
						list.Add(new GroupRecord((int)dr[0], (string)dr[1]));
					}
				}
			}

			return list;
		}
	}
}
