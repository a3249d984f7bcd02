/*
 * Holds POP and SMTP connection settings and stores them in a binary file named mail_conf inside a
 * directory the caller supplies. The string-taking constructor parses the numeric settings. The
 * public Read and Write turn file and I/O outcomes into Define.Return codes and delegate to
 * private overloads that serialize the fields in one fixed order. User name and password pass
 * through Dpapi on the way to and from disk; every other field is written as a plain BinaryWriter
 * value. ExistConfFile lets a caller test for the file before calling Read.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CyriNiaReportLib
{
    // POP, SMTPサーバーの設定 
    public class MailConf
	{
        /// <summary>
        /// Values are set only by the string constructor or by Read, and there are no setters, so
        /// an instance changes only by reloading from disk.
        /// </summary>
        private string m_pop_server ;
        private bool   m_pop_ssl    ;
        private int    m_pop_port   ;
        private string m_user       ;
        private string m_password   ;
        private string m_recieve_address;
        private int    m_recieve_time_span;
        private int    m_check_hour ;
        private int    m_check_minute ;
        private string m_smtp_server;
        private bool   m_smtp_ssl;
        private int    m_smtp_port;

        // コンストラクタ
        public MailConf()
        {
            
        }
        /// <summary>
        /// Numeric arguments go through Convert.ToInt32, so a non-numeric or out-of-range string
        /// such as "abc" or "99999999999" throws here instead of being stored, while a null string
        /// becomes 0.
        /// </summary>
        public MailConf(string pop_server, bool pop_ssl, string pop_port,
                        string user, string password,
                        string recieve_address, string recieve_time_span,
                        string check_hour, string check_minute,
                        string smtp_server, bool smtp_ssl, string smtp_port)
        {
            m_pop_server = pop_server;
            m_pop_ssl    = pop_ssl;
            m_pop_port   = Convert.ToInt32(pop_port);
            m_user       = user;
            m_password   = password;
            m_recieve_address = recieve_address;
            m_recieve_time_span = Convert.ToInt32(recieve_time_span);
            m_check_hour = Convert.ToInt32(check_hour);
            m_check_minute = Convert.ToInt32(check_minute);
            m_smtp_server = smtp_server;
            m_smtp_ssl = smtp_ssl;
            m_smtp_port = Convert.ToInt32(smtp_port);
        }
        // プロパティ
        public string PopServer
        {
            get
            {
                return m_pop_server;
            }
        }
        public bool PopSsl
        {
            get
            {
                return m_pop_ssl;
            }
        }
        public int PopPort
        {
            get
            {
                return m_pop_port;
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
            // Returns the decoded value; encoding happens only in the private Write and decoding
            // only in the private Read.
            get
            {
                return m_password;
            }
        }
        public string RecieveAddress
        {
            get
            {
                return m_recieve_address;
            }
        }
        public int RecieveTimeSpan
        {
            get
            {
                return m_recieve_time_span;
            }
        }
        public int CheckHour
        {
            get
            {
                return m_check_hour;
            }
        }
        public int CheckMinute
        {
            get
            {
                return m_check_minute;
            }
        }
        public string SmtpServer
        {
            get
            {
                return m_smtp_server;
            }
        }
        public bool SmtpSsl
        {
            get
            {
                return m_smtp_ssl;
            }
        }
        public int SmtpPort
        {
            get
            {
                return m_smtp_port;
            }
        }
        // メンバ読み取り
        private void Read(BinaryReader reader)
        {
            // Field order here must match the private Write exactly, because the file carries no
            // field names; a file that holds fewer fields ends in EndOfStreamException, which the
            // public Read reports as end_of_stream.
            m_pop_server = reader.ReadString();
            m_pop_ssl    = reader.ReadBoolean();
            m_pop_port   = reader.ReadInt32();
            // User and password are stored as encoded strings and decoded right after reading; a
            // CryptographicException raised while decoding is mapped by the public Read to
            // Define.Return.cryptographic.
            String code  = reader.ReadString();
            m_user       = Dpapi.Decode(code);
            code         = reader.ReadString();
            m_password   = Dpapi.Decode(code);
            m_recieve_address = reader.ReadString();
            m_recieve_time_span = reader.ReadInt32();
            m_check_hour       = reader.ReadInt32();
            m_check_minute     = reader.ReadInt32();
            m_smtp_server      = reader.ReadString();
            m_smtp_ssl         = reader.ReadBoolean();
            m_smtp_port        = reader.ReadInt32();
        }
        // メンバ書き込み
        private void Write(BinaryWriter writer)
        {
            // Writes in the order the private Read expects; BinaryWriter.Write(string)
            // length-prefixes each string, and a null string throws ArgumentNullException, which
            // the public Write reports as error, so fields left unset by the parameterless
            // constructor cannot be saved.
            writer.Write(m_pop_server);
            writer.Write(m_pop_ssl);
            writer.Write(m_pop_port);
            string code = Dpapi.Encode(m_user);
            writer.Write(code);
            code        = Dpapi.Encode(m_password);
            writer.Write(code);
            writer.Write(m_recieve_address);
            writer.Write(m_recieve_time_span);
            writer.Write(m_check_hour);
            writer.Write(m_check_minute);
            writer.Write(m_smtp_server);
            writer.Write(m_smtp_ssl);
            writer.Write(m_smtp_port);
        }
        // 読み取り
        public Define.Return Read(string path)
        {
            // Starts as normal and is overwritten only by a missing directory, a missing file or a
            // caught exception; an exception partway through leaves the fields already read
            // replaced and the rest unchanged.
            Define.Return ret = Define.Return.normal;
            try
            {
                // The directory is checked before the file so the two absences get distinct codes:
                // not_find_dir versus not_find_file.
                if(Directory.Exists(path))
                {
                    string file_path = System.IO.Path.Combine(path, c_mail_conf_file_name);
                    if(File.Exists(file_path))
                    {
                        using(BinaryReader reader = new BinaryReader(
                            File.Open(file_path,FileMode.Open, FileAccess.Read)))
                        {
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
            catch(System.Security.Cryptography.CryptographicException)
            {
                ret = Define.Return.cryptographic;
            }
            catch(PathTooLongException)
            {
                ret = Define.Return.path_too_long;
            }
            catch(UnauthorizedAccessException)
            {
                ret = Define.Return.cant_access_file;
            }
            catch(NotSupportedException)
            {
                ret = Define.Return.not_supported_file;
            }
            catch(EndOfStreamException)
            {
                ret = Define.Return.end_of_stream;
            }
            catch(Exception)
            {
                // Anything not matched by the specific catches above, such as an IOException from
                // a file held open elsewhere, ends up as error; the specific catches must stay
                // ahead of this one.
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
                // Unlike Read there is no separate missing-file case, because
                // FileMode.OpenOrCreate creates the file when it is absent.
                if(Directory.Exists(path))
                {
                    string file_path = System.IO.Path.Combine(path, c_mail_conf_file_name);
                    using(BinaryWriter writer
                        = new BinaryWriter(File.Open(file_path, 
                            FileMode.OpenOrCreate, FileAccess.Write)))
                    {
                        Write(writer);
                    }
                }
                else
                {
                    ret = Define.Return.not_find_dir;
                }
            }
            catch(Exception)
            {
                // Every failure, including any exception raised while encoding user or password,
                // collapses to this single error code.
                ret = Define.Return.error;
            }
            return ret;
        }
		// 確認用凭き接続情報が存在するか
		public static bool ExistConfFile(string path)
		{
			// Only combines the two parts and tests for the file; no directory check is made, and
			// a missing directory simply yields false.
			return File.Exists(System.IO.Path.Combine(path, c_mail_conf_file_name));
		}

        // ファイル名
        private static readonly string c_mail_conf_file_name = "mail_conf";
    }
}
