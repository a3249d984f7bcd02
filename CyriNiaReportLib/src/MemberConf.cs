/*
 * Keeps member records in memory and syncs them with the "members" database table through MngrDb.
 * ListMemberConf holds MemberConf objects sorted by member number, and AddMember keeps that order
 * because Find and Authenticate depend on it. GetMembersFromDb clears the list and reloads every
 * row. SetMembersToDb replaces the whole table with the list inside one locked transaction.
 * Database and data errors are turned into MdrException with a numeric code for each failure path.
 */
using System;
using System.Collections.Generic;
using Npgsql;

namespace CyriNiaReportLib
{
    /// <summary>
    /// Has no setters, so fields are fixed once built; ordering and equality for searches use only
    /// the number, so two members with the same number match even if every other field differs.
    /// </summary>
    public class MemberConf : IComparable
    {
        private int m_number;
        private string m_name;
        private string m_password;
        private string m_memo;
        private string m_address;                        // xxxxx@gmail.com
        private int m_group_index;

        public MemberConf()
        {
            m_number = 0;
            m_name = "";
            m_password = "";
            m_memo = "";
            m_address = "";
            m_group_index = 0;
        }

        /// <summary>
        /// Arguments come in column order except the last three: group_index is column 4 and memo
        /// column 5, which matches the casts in GetMembersFromDb and the parameter order in
        /// SetMembersToDb.
        /// </summary>
        public MemberConf(int num, string name, string password, string address, int group_index, string memo)
        {
            m_number = num;
            m_name = name;
            m_password = password;
            m_address = address;
            m_group_index = group_index;
            m_memo = memo;
        }

        public MemberConf(MemberConf mem)
        {
            m_number = mem.m_number;
            m_name = mem.m_name;
            m_password = mem.m_password;
            m_address = mem.m_address;
            m_memo = mem.m_memo;
            m_group_index = mem.m_group_index;
        }

        public int Number
        {
            get { return m_number; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Password
        {
            get { return m_password; }
        }

        public string Address
        {
            get { return m_address; }
        }

        public string Memo
        {
            get { return m_memo; }
        }

        public int GroupIndex
        {
            get { return m_group_index; }
        }

        /// <summary>
        /// Ascending by number; a null or non-MemberConf argument returns -1 so it sorts first.
        /// Example: this member 3 against member 7 gives 3 - 7 = -4, so 3 comes first.
        /// </summary>
        public int CompareTo(object obj)
        {
            MemberConf mem = obj as MemberConf;
            if (mem == null)
            {
                return -1;
            }

            return m_number - mem.Number;
        }
    }

    /// <summary>
    /// The list stays sorted by Number with no repeated numbers only while entries go in through
    /// AddMember; Members returns the live list, so outside inserts can break the order
    /// BinarySearch needs.
    /// </summary>
    public class ListMemberConf
    {
        private static readonly string c_member_table = "members";
        /// <summary>
        /// Every row read must have exactly this many columns, in the order the MemberConf
        /// constructor expects.
        /// </summary>
        private static readonly int c_member_table_column_count = 6;

        private List<MemberConf> m_members;

        public ListMemberConf()
        {
            m_members = new List<MemberConf>();
        }

        public List<MemberConf> Members
        {
            get { return m_members; }
        }

        /// <summary>
        /// Clears the table and writes every listed member in a single INSERT, all in one
        /// transaction; either the full new set is committed or the delete is rolled back.
        /// </summary>
        public void SetMembersToDb(PostgresConf db_conf)
        {
            try
            {
                using (MngrDb db = new MngrDb(db_conf))
                {
                    try
                    {
                        db.ExecuteNonQuery("BEGIN;");
                        // The exclusive lock holds until COMMIT or ROLLBACK, so other sessions
                        // never see the table empty between the DELETE and the INSERT.
                        db.ExecuteNonQuery("LOCK " + c_member_table + " IN ACCESS EXCLUSIVE MODE;");
                        db.ExecuteNonQuery("DELETE FROM " + c_member_table + ";");

                        using (NpgsqlCommand comm = new NpgsqlCommand())
                        {
                            string stmt = "";
                            // Values are positional, so the table's column order must match the
                            // parameter order below.
                            stmt = String.Format("INSERT INTO {0} VALUES", c_member_table);

                            for (int i = 0; i < m_members.Count; i++)
                            {
                                MemberConf mem = m_members[i];
                                // Each row adds its index to its parameter names so they stay
                                // unique; two members give
                                // "VALUES(:mem_num0,...,:memo0),(:mem_num1,...,:memo1);".
                                stmt += String.Format("("
                                    + ":mem_num{0},:mem_name{0},:pass{0},:address{0},:groupid{0},:memo{0})",
                                    i);

                                // The last row closes the statement with a semicolon, and every
                                // earlier row is followed by a comma.
                                if (i == m_members.Count - 1)
                                {
                                    stmt += ";";
                                }
                                else
                                {
                                    stmt += ",";
                                }

                                NpgsqlParameter p = new NpgsqlParameter(String.Format("mem_num{0}", i), NpgsqlTypes.NpgsqlDbType.Integer);
                                p.Value = mem.Number;
                                comm.Parameters.Add(p);
                                p = new NpgsqlParameter(String.Format("mem_name{0}", i), NpgsqlTypes.NpgsqlDbType.Text);
                                p.Value = mem.Name;
                                comm.Parameters.Add(p);
                                p = new NpgsqlParameter(String.Format("pass{0}", i), NpgsqlTypes.NpgsqlDbType.Text);
                                p.Value = mem.Password;
                                comm.Parameters.Add(p);
                                p = new NpgsqlParameter(String.Format("address{0}", i), NpgsqlTypes.NpgsqlDbType.Text);
                                p.Value = mem.Address;
                                comm.Parameters.Add(p);
                                p = new NpgsqlParameter(String.Format("groupid{0}", i), NpgsqlTypes.NpgsqlDbType.Integer);
                                p.Value = mem.GroupIndex;
                                comm.Parameters.Add(p);
                                p = new NpgsqlParameter(String.Format("memo{0}", i), NpgsqlTypes.NpgsqlDbType.Text);
                                p.Value = mem.Memo;
                                comm.Parameters.Add(p);
                            }

                            comm.CommandText = stmt;
                            // With no members the text would end at "VALUES" with no rows, so it
                            // is not sent; the DELETE still commits and leaves the table empty.
                            if (m_members.Count > 0)
                            {
                                db.ExecuteNonQuery(comm);
                            }
                        }
                        db.ExecuteNonQuery("COMMIT;");
                    }
                    catch (Exception e)
                    {
                        // Any failure after BEGIN, including database errors, is rolled back and
                        // becomes code 708, which the outer MdrException handler passes on
                        // unchanged.
                        db.ExecuteNonQuery("ROLLBACK WORK;");
                        throw new MdrException(708, e.Message);
                    }
                }
            }
            catch (NpgsqlException ne)
            {
                // SQLSTATE class 28 means the server rejected the authorization, which gets its
                // own code; any other database error keeps its message under 702.
                if (ne is PostgresException && ((PostgresException)ne).SqlState.StartsWith("28"))
                {
                    throw new MdrException(701, "DB の認証に失敗しました。");
                }
                else
                {
                    throw new MdrException(702, ne.Message);
                }
            }
            catch (MdrException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new MdrException(703, e.Message);
            }
        }


        /// <summary>
        /// The list is cleared first, so a failure partway leaves it empty or partly filled. Rows
        /// go in through AddMember, so the list ends up sorted whatever order the rows come in, and
        /// for a repeated number the last row wins.
        /// </summary>
        public void GetMembersFromDb(PostgresConf db_conf)
        {
            try
            {
                m_members.Clear();

                using (MngrDb db = new MngrDb(db_conf))
                {
                    string str = "SELECT * FROM " + c_member_table + ";";
                    using (NpgsqlDataReader dr = db.ExecuteReader(str))
                    {
                        while (dr.Read())
                        {
                            // A wrong column count throws 704 for the first row; an empty table
                            // reads no rows and is never checked.
                            if (dr.FieldCount != c_member_table_column_count)
                            {
                                throw new MdrException(704
                                    , "社員テーブルの列数が違います。");
                            }

                            // These casts need integer and text columns with no NULLs; a NULL
                            // comes back as DBNull, the cast throws, and the general handler
                            // reports it as 707.
                            MemberConf mem
                                = new MemberConf(
                                    (int)dr[0],
                                    (string)dr[1],
                                    (string)dr[2],
                                    (string)dr[3],
                                    (int)dr[4],
                                    (string)dr[5]
                                    );

                            AddMember(mem);
                        }
                        dr.Dispose();
                    }
                }
            }
            catch (NpgsqlException ne)
            {
                // Same split as in SetMembersToDb, with read-side codes: 705 for an authorization
                // failure and 706 for any other database error.
                if (ne is PostgresException && ((PostgresException)ne).SqlState.StartsWith("28"))
                {
                    throw new MdrException(705, "DB の認証に失敗しました。");
                }
                else
                {
                    throw new MdrException(706, ne.Message);
                }
            }
            catch (MdrException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new MdrException(707, e.Message);
            }
        }

        /// <summary>
        /// BinarySearch (through CompareTo) returns the index of an equal number, which is
        /// overwritten, or the complement of the insertion point. Example: numbers [2,5,9] and new
        /// member 7 gives ~2, so it goes in at index 2 and the list becomes [2,5,7,9].
        /// </summary>
        public void AddMember(MemberConf mem)
        {
            int idx = m_members.BinarySearch(mem);
            if (idx >= 0)
            {
                m_members[idx] = mem;
                return;
            }

            // index は 挿入　ポインタ
            m_members.Insert(~idx, mem);
        }

        /// <summary>
        /// True only when the number exists and the password is an exact, case-sensitive match; an
        /// unknown number returns false.
        /// </summary>
        public bool Authenticate(int num, string password)
        {
            bool ret = false;

            MemberConf mem = Find(num);
            if (mem != null && mem.Password == password)
            {
                ret = true;
            }

            return ret;
        }

        public MemberConf Find(int num)
        {
            MemberConf mem = null;

            // The probe only needs the number because CompareTo reads nothing else; returns null
            // when no member has it.
            int idx = m_members.BinarySearch(new MemberConf(num, "", "", "", 0, ""));
            if (idx >= 0)
            {
                mem = m_members[idx];
            }

            return mem;
        }
    }
}
