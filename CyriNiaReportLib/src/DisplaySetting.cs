/*
 * Holds the display configuration: a company name, eight work names with their short names, and an
 * image type. PostgreSQL keeps this as one row in a table. GetData reads that row into the
 * instance fields, and the instance properties return it. SetDb replaces the row but does not
 * change this object, so call GetData afterwards to see the new values. The static defaults and
 * the image-type list can be used without any database access. Database failures are rethrown as
 * MdrException with numbers 1500 to 1507.
 */
using System;
using System.Drawing.Imaging;

namespace CyriNiaReportLib
{
    // 表示設定
    public class DisplaySetting
    {
        /// <summary>
        /// The table name is joined into the SQL text rather than bound as a parameter, because a
        /// table name cannot be a bind value.
        /// </summary>
        static readonly String c_display_setting_table = "display_setting";
        /// <summary>
        /// The expected column count is 1 company name + 8 work names + 8 short names + 1 image
        /// type = 18. GetData rejects any other row shape.
        /// </summary>
        static readonly int    c_setting_column_count = 18;

        /// <summary>
        /// Instances do not start with these defaults: m_company_name starts as "" and both arrays
        /// start as null until GetData reads a row.
        /// </summary>
        static readonly String c_default_company_name = "サンプル商事";
        /// <summary>
        /// The eight entries match the eight work columns, and entry i here pairs with entry i of
        /// the short-name array.
        /// </summary>
        static readonly String[] c_default_work_name_array = 
        {
            "営業",
            "打合せ",
            "見積作成",
            "プログラム設計",
            "プログラム作成",
            "プログラム試験",
            "納品図面作成",
            "不具合・調査対応",
        };
        static readonly String[] c_default_work_short_name_array = 
        {
            "営業",
            "打合",
            "見積",
            "設計",
            "作成",
            "試験",
            "図面",
            "不具",
        };
        /// <summary>
        /// ImageTypeArray returns this order, and index 0 is the default type.
        /// </summary>
        static readonly String[] c_image_type_array = 
        {
            "png",
            "jpg",
            "gif",
            "Tiff",
            "bmp",
        };
        /// <summary>
        /// The default is the first entry, "png".
        /// </summary>
        static readonly String c_default_image_type = c_image_type_array[0];

        /// <summary>
        /// GetData is the only method that assigns these fields. SetDb writes only to the database.
        /// </summary>
        String   m_company_name = "";
        String[] m_work_name_array;
        String[] m_work_short_name_array;
        String   m_image_type = "";

        public static String DefaultCompanyName
        {
            get { return c_default_company_name; }
        }
        /// <summary>
        /// Each call returns the same array instance, so a change a caller makes to an element is
        /// seen by every later read.
        /// </summary>
        public static String[] DefaultWorkNameArray
        {
            get { return c_default_work_name_array; }
        }
        public static String[] DefaultWorkShortNameArray
        {
            get { return c_default_work_short_name_array; }
        }
        public static String DefaultImageType
        {
            get { return c_default_image_type; }
        }

        public String CompanyName
        {
            get { return m_company_name; }
        }
        public String[] WorkNameArray
        {
            // This is null until GetData has read at least one row, so check it before indexing.
            get { return m_work_name_array; }
        }
        public String[] WorkShortNameArray
        {
            get { return m_work_short_name_array; }
        }
        public static String[] ImageTypeArray
        {
            get { return c_image_type_array; }
        }
        public String ImageType
        {
            get 
            {
                // A null or empty stored type falls back to the default, so ImageExt is never just
                // ".".
                if (!String.IsNullOrEmpty(m_image_type))
                {
                    return m_image_type;
                }
                else
                {
                    return DefaultImageType;
                }
            }
        }
        /// <summary>
        /// The switch uses the raw field rather than ImageType, but a null or empty field still
        /// gives Png through default, matching the "png" fallback. For example, "Tiff" gives
        /// ImageFormat.Tiff and "jpeg" gives Png.
        /// </summary>
        public System.Drawing.Imaging.ImageFormat ImageFormatValue
        {
            get
            {
                System.Drawing.Imaging.ImageFormat fmt;
                // The case labels must match c_image_type_array exactly, including the capitalised
                // "Tiff". Any unknown value gives Png.
                switch (m_image_type)
                {
                case "png":
                    fmt = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case "jpg":
                    fmt = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case "gif":
                    fmt = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                case "Tiff":
                    fmt = System.Drawing.Imaging.ImageFormat.Tiff;
                    break;
                case "bmp":
                    fmt = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                default:
                    fmt = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                }
                return fmt;
            }
        }
        public String ImageExt
        {
            // Built from ImageType, so a stored "Tiff" gives ".Tiff" and an empty field gives
            // ".png". An unknown stored value such as "jpeg" gives ".jpeg", while ImageFormatValue
            // gives Png for it.
            get { return "." + ImageType; }
        }

        // 表示設定を保存する
        public void SetDb(PostgresConf db_conf, String com_name, String[] work_array, String[] work_short_array, String image_type)
        {
            // The outer try also covers the MngrDb constructor, so connection failures that happen
            // before BEGIN land in the outer catches.
            try
            {
                using (MngrDb mngr = new MngrDb(db_conf))
                {
                    try
                    {
                        // BEGIN makes the lock, the DELETE and the INSERT one transaction, so a
                        // failed insert never leaves the table empty once ROLLBACK runs.
                        mngr.ExecuteNonQuery("BEGIN;");
                        // The exclusive lock stops other sessions from reading or writing between
                        // the delete and the insert, so the table always ends up with a single
                        // replaced row.
                        mngr.ExecuteNonQuery("LOCK " + c_display_setting_table + " IN ACCESS EXCLUSIVE MODE;");
                        // Removing every row before the insert is what keeps the table at one row,
                        // which GetData relies on.
                        mngr.ExecuteNonQuery("DELETE FROM " + c_display_setting_table + ";");
                        using (Npgsql.NpgsqlCommand comm = new Npgsql.NpgsqlCommand())
                        {
                            // The INSERT has no column list, so the placeholder order must follow
                            // the table's column order. GetData reads the columns back by position
                            // in that same order.
                            String sql = "INSERT INTO " + c_display_setting_table
                                          + " VALUES("
                                           + ":company_name,"
                                           + ":work1,"
                                           + ":work2,"
                                           + ":work3,"
                                           + ":work4,"
                                           + ":work5,"
                                           + ":work6,"
                                           + ":work7,"
                                           + ":work8,"
                                           + ":work1_short,"
                                           + ":work2_short,"
                                           + ":work3_short,"
                                           + ":work4_short,"
                                           + ":work5_short,"
                                           + ":work6_short,"
                                           + ":work7_short,"
                                           + ":work8_short,"
                                           + ":image_type"
                                          + ");";
                            // バインドパラメータをセットアップする
                            {
                                // The parameter name is given without the colon and matches the
                                // ":company_name" placeholder in the SQL.
                                Npgsql.NpgsqlParameter p = new Npgsql.NpgsqlParameter("company_name", NpgsqlTypes.NpgsqlDbType.Text);
                                p.Value = com_name;
                                comm.Parameters.Add(p);
                            }
                            // The parameters are named work1 to work8 from the array index. The
                            // arrays must hold exactly 8 entries to match the placeholders in the
                            // SQL.
                            for (int i = 0; i < work_array.Length; ++i)
                            {
                                Npgsql.NpgsqlParameter p = new Npgsql.NpgsqlParameter(
                                                                                      String.Format("work{0}", i + 1),
                                                                                      NpgsqlTypes.NpgsqlDbType.Text
                                                                                     );
                                p.Value = work_array[i];
                                comm.Parameters.Add(p);
                            }
                            for (int i = 0; i < work_short_array.Length; ++i)
                            {
                                Npgsql.NpgsqlParameter p = new Npgsql.NpgsqlParameter(
                                                                                      String.Format("work{0}_short", i + 1),
                                                                                      NpgsqlTypes.NpgsqlDbType.Text
                                                                                     );
                                p.Value = work_short_array[i];
                                comm.Parameters.Add(p);
                            }
                            {
                                // The image type is stored as given and is not checked against
                                // c_image_type_array here. An unlisted value is later read back
                                // unchanged.
                                Npgsql.NpgsqlParameter p = new Npgsql.NpgsqlParameter("image_type", NpgsqlTypes.NpgsqlDbType.Text);
                                p.Value = image_type;
                                comm.Parameters.Add(p);
                            }
                            // パラメータが追加された後に SQL 文章をセットアップする
                            comm.CommandText = sql;

                            mngr.ExecuteNonQuery(comm);
                        }
                        // COMMIT makes the replaced row visible and ends the transaction, which
                        // releases the exclusive lock.
                        mngr.ExecuteNonQuery("COMMIT;");
                    }
                    catch (Exception ex)
                    {
                        // Any failure inside the transaction is rolled back and rethrown as 1500.
                        // Because MdrException is not an NpgsqlException, the outer catch reports
                        // it as 1503.
                        mngr.ExecuteNonQuery("ROLLBACK WORK;");
                        // Only the message of the original exception is carried forward. Its type
                        // and stack are not kept.
                        throw new MdrException(
                                               1500,
                                               ex.Message
                                              );
                    }
                }
            }
            catch (Npgsql.NpgsqlException ex)
            {
                // A SQLSTATE starting with "28" is an authorization error class, reported as an
                // authentication failure.
                if (System.Text.RegularExpressions.Regex.IsMatch((ex as Npgsql.PostgresException)?.SqlState ?? "", @"^28"))
                {
                    // The authentication case uses a fixed message instead of the server's text.
                    throw new MdrException(
                                           1501,
                                           "DB の認証に失敗しました。"
                                          );
                }
                else
                {
                    // Other Npgsql errors keep their message. This includes failures to open the
                    // connection, which come from outside the inner transaction.
                    throw new MdrException(
                                           1502,
                                           ex.Message
                                          );
                }
            }
            catch (Exception ex)
            {
                // Non-Npgsql failures, including the 1500 thrown by the inner catch, arrive here
                // and carry only their message under 1503.
                throw new MdrException(
                                       1503,
                                       ex.Message
                                      );
            }
        }

        // データベースから表示設定を取得する
        public void GetData(PostgresConf db_conf)
        {
            // The error numbers match SetDb's one for one: 1505 is authentication, 1506 is any
            // other Npgsql error and 1507 is everything else.
            try
            {
                using (MngrDb mngr = new MngrDb(db_conf))
                {
                    // SELECT * returns columns in table order, which is the positional layout that
                    // the reads below rely on.
                    String sql = "SELECT * FROM " + c_display_setting_table + ";";
                    using (Npgsql.NpgsqlDataReader reader = mngr.ExecuteReader(sql))
                    {
                        // If there are several rows, the last one wins. If there are none, the
                        // fields keep their previous values and the arrays may stay null.
                        while (reader.Read())
                        {
                            // The 1504 exception is not an NpgsqlException, so the outer catch
                            // rethrows it as 1507 with this text as the message.
                            if (reader.FieldCount != c_setting_column_count)
                            {
                                throw new MdrException(
                                                       1504,
                                                       "表示設定テーブルの列数が違います。"
                                                      );
                            }
                            // The columns are read by position in table order: 0 is the company
                            // name, 1 to 8 the work names, 9 to 16 the short names, and 17 the
                            // image type. A SQL NULL makes these casts throw.
                            m_company_name = (String)reader[0];
                            {
                                int col_index = 1;
                                // A new array is made for each row, so an array returned earlier
                                // by WorkNameArray is not changed by a later read.
                                m_work_name_array = new String[8]; 
                                for (int i = 0; i < m_work_name_array.Length; ++i)
                                {
                                    m_work_name_array[i] = (String)reader[col_index++];
                                }
                                m_work_short_name_array = new String[8]; 
                                for (int i = 0; i < m_work_short_name_array.Length; ++i)
                                {
                                    m_work_short_name_array[i] = (String)reader[col_index++];
                                }
                                // After two loops of eight reads each, col_index has gone from 1
                                // to 17, the last of the 18 columns.
                                m_image_type = (String)reader[col_index];
                            }
                        }
                        reader.Dispose();
                    }
                }
            }
            catch (Npgsql.NpgsqlException ex)
            {
                // As in SetDb, a SQLSTATE in class "28" is reported as a fixed authentication
                // message. A NpgsqlException that is not a PostgresException has no SqlState, so
                // it falls through to 1506.
                if (System.Text.RegularExpressions.Regex.IsMatch((ex as Npgsql.PostgresException)?.SqlState ?? "", @"^28"))
                {
                    throw new MdrException(
                                           1505,
                                           "DB の認証に失敗しました。"
                                          );
                }
                else
                {
                    throw new MdrException(
                                           1506,
                                           ex.Message
                                          );
                }
            }
            catch (Exception ex)
            {
                // When a row has the wrong column count, or a NULL or non-text value makes a cast
                // fail, the error is reported here as 1507.
                throw new MdrException(
                                       1507,
                                       ex.Message
                                      );
            }
        }
    }
}
