/*
 * Holds PostgreSQL connection settings, starting from built-in defaults, and stores them in a
 * binary file inside a given directory. The public Read and Write check the directory, open the
 * file, and hand a stream to the private Read or Write, which handle the fields. Missing paths and
 * thrown exceptions become Define.Return codes rather than propagating. User and password go
 * through Dpapi.Encode before writing and Dpapi.Decode after reading, while server, SSL flag and
 * port are stored as they are.
 */
using System;
using System.IO;
using System.Security.Permissions;

namespace CyriNiaReportLib
{
    // Postgres接続情報
    public class PostgresConf
    {
        /// <summary>
        /// Read, Write and ExistConfFile all join this name to the caller's directory, so a
        /// settings directory holds at most one database settings file.
        /// </summary>
        private static readonly string c_db_conf_file_name = "db_conf";
        /// <summary>
        /// The database name is fixed here and is never written to or read from the file; it is
        /// reached only through the static DbName.
        /// </summary>
        private static readonly string c_db_name = "CyriNiaReport";

        /// <summary>
        /// Defaults used when no settings file has been read yet.
        /// </summary>
        private string m_server = "LocalHost";// サーバー名
        private bool   m_ssl = false;          // SSL
        private int    m_port = 5432;          // ポート
        private string m_user = "postgres";    // ユーザ
        private string m_password = "postgres";// パスワード

        public PostgresConf()
        {
        }
        /// <summary>
        /// Port comes in as text and Convert.ToInt32 throws on non-numeric input.
        /// </summary>
        public PostgresConf(string server, bool ssl, string port, string user, string password)
        {
            m_server   = server;
            m_ssl      = ssl;
            m_port     = Convert.ToInt32(port);
            m_user     = user;
            m_password = password;
        }
        // プロパティ
        public string Server
        {
            get
            {
                return m_server;
            }
        }
        public bool Ssl
        {
            get
            {
                return m_ssl;
            }
        }
        public int Port
        {
            get
            {
                return m_port;
            }
        }
        public string User
        {
            get
            {
                return m_user;
            }
        }
        public string Password
        {
            get
            {
                return m_password;
            }
        }
        public static string DbName
        {
            get
            {
                return c_db_name;
            }
        }
        // メンバ読み取り
        private void Read(BinaryReader reader)
        {
            // Fields are read in the same order the private Write stores them: server, SSL flag,
            // port, encoded user, encoded password. Changing either method alone misaligns every
            // field that follows.
            m_server   = reader.ReadString();
            m_ssl      = reader.ReadBoolean();
            m_port     = reader.ReadInt32();
            string code= reader.ReadString();
            // A CryptographicException thrown while decoding becomes Define.Return.cryptographic
            // in the public Read; any fields assigned before it keep their new values.
            m_user     = Dpapi.Decode(code);
            code       = reader.ReadString();
            m_password = Dpapi.Decode(code);
        }
        // メンバ書き込み
        private void Write(BinaryWriter writer)
        {
            writer.Write(m_server);
            writer.Write(m_ssl);
            writer.Write(m_port);
            string code = Dpapi.Encode(m_user);
            writer.Write(code);
            code        = Dpapi.Encode(m_password);
            writer.Write(code);
        }
        // 読み取り
        public Define.Return Read(string path)
        {
            Define.Return ret = Define.Return.normal;
            try
            {
                // When the directory or the file is missing, nothing is read, so the current
                // values, for example the defaults, stay in place and only the return code signals
                // it.
                if (Directory.Exists(path))
                {
                    string file_path = System.IO.Path.Combine(path, c_db_conf_file_name);
                    if (File.Exists(file_path))
                    {
                        using (BinaryReader reader = new BinaryReader(
                            File.Open(file_path, FileMode.Open, FileAccess.Read)))
                        {
                            // A file that ends early throws EndOfStreamException, reported as
                            // end_of_stream; fields read before that point stay changed.
                            Read(reader);
                        }
                    }
                    else
                    {
                        ret = Define.Return.not_find_file;
                    }
                }
                else
                {
                    ret = Define.Return.not_find_dir;
                }
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                ret = Define.Return.cryptographic;
            }
            catch (PathTooLongException)
            {
                ret = Define.Return.path_too_long;
            }
            catch (UnauthorizedAccessException)
            {
                ret = Define.Return.cant_access_file;
            }
            catch (NotSupportedException)
            {
                ret = Define.Return.not_supported_file;
            }
            catch (EndOfStreamException)
            {
                ret = Define.Return.end_of_stream;
            }
            catch (Exception)
            {
                ret = Define.Return.error;
            }
            return ret;
        }
        // 書き込み
        public Define.Return Write(string path)
        {
            Define.Return ret = Define.Return.normal;
            try
            {
                if (Directory.Exists(path))
                {
                    // No file-existence check is made here; the file is created when the directory
                    // exists but the file does not.
                    string file_path = System.IO.Path.Combine(path, c_db_conf_file_name);
                    using (BinaryWriter writer
                        = new BinaryWriter(File.Open(file_path,
                            FileMode.OpenOrCreate, FileAccess.Write)))
                    {
                        Write(writer);
                    }
                    
                    // Runs only after the writer is closed so the file is not still held open.
                    Commons.SetFileFullControl(file_path);
                }
                else
                {
                    ret = Define.Return.not_find_dir;
                }
            }
            catch(Exception)
            {
                ret = Define.Return.error;
            }
            return ret;
        }
        // 確認用凭き接続情報が存在するか
        public static bool ExistConfFile(string path)
        {
            // Reports only that the file is present, not that it can be opened or decoded; Read
            // can still fail on an existing file.
            return File.Exists(System.IO.Path.Combine(path,c_db_conf_file_name));
        }
    }
}
