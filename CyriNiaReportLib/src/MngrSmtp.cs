/*
 * Sends one plain-text mail, with optional file attachments, by speaking SMTP directly over a
 * TcpClient, and can also test whether a server accepts a sender. Each public entry point runs
 * Connect, Authenticate, the message exchange and DisConnect in that order over one stream.
 * Authenticate may replace that stream with a TLS stream, so it is passed by ref. ServerAccess
 * does every write and reply read. A static lock and the time of the last session serialise all
 * sessions in the process and space them at least five seconds apart.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using CyriNiaReportLib;

namespace CyriNiaReportLib
{
	public class MngrSmtp
	{
		/// <summary>
		/// Implicit-TLS port 465 is the only port checked when choosing the TLS mode automatically;
		/// the STARTTLS port value is not referenced in this class.
		/// </summary>
		private static readonly int c_smtp_starttls_port = 587;
		private static readonly int c_smtp_over_ssl_port = 465;
		private static readonly string c_iso2022jp = "ISO-2022-JP";
		private static readonly string c_utf7 = "UTF-7";
		private static readonly string c_ascii = "US-ASCII";
		/// <summary>
		/// Timeouts in milliseconds: 25 s for the dialogue, raised to 60 s for the DATA phase.
		/// </summary>
		private static readonly int    c_timeout = 25 * 1000;
		private static readonly int    c_data_timeout = 60 * 1000;
		/// <summary>
		/// Minimum gap in milliseconds between the end of one session and the start of the next.
		/// </summary>
		private static readonly long   c_send_interval = 5000;

		public static readonly string c_auto     = "AUTO";
		public static readonly string c_ssl      = "SSL";
		public static readonly string c_tls      = "TLS";
		public static readonly string c_7bit     = "7bit";
		public static readonly string c_8bit     = "8bit";

		public static readonly string c_login    = "LOGIN";
		public static readonly string c_plain    = "PLAIN";
		public static readonly string c_cram_md5 = "CRAM-MD5";

		public static readonly string c_auth     = "AUTH";

		private static object lock_object = new object();
		/// <summary>
		/// End time of the last session in DateTime ticks (100 ns); shared by all instances and
		/// read and written only inside the lock.
		/// </summary>
		private static long m_last_tick = 0;

		private string m_charbit    = null;
		/// <summary>
		/// Encodes everything written to the server, including headers and base64 words, and
		/// decides the Content-Transfer-Encoding chosen in Connect.
		/// </summary>
		private string m_charset    = c_iso2022jp;

		public MngrSmtp()
		{
		}

		~MngrSmtp()
		{
		}

		/// <summary>
		/// Opens the TCP connection, wraps it in TLS at once when the resolved mode is SSL, and
		/// requires a greeting starting with "2". ssl_type is passed by ref so that Authenticate
		/// sees the resolved mode.
		/// </summary>
		private void Connect(TcpClient tcp_client, ref Stream stream, string server, int port, bool ssl_flag, ref string ssl_type)
		{
			// The three 7-bit charsets get "7bit"; any other charset gets "8bit".
			if (string.Compare(m_charset, c_iso2022jp, false) == 0 ||
				string.Compare(m_charset, c_utf7, false) == 0 ||
				string.Compare(m_charset, c_ascii, false) == 0
				)
			{
				m_charbit = c_7bit;
			}
			else
			{
				m_charbit = c_8bit;
			}

			ssl_type = ssl_type.ToUpper();
			if (ssl_flag)
			{
				// With TLS requested and the mode blank or AUTO, port 465 means TLS from the first
				// byte, and any other port means STARTTLS after EHLO. Example: port 587 with AUTO
				// gives TLS.
				if (ssl_type == "" || string.Compare(ssl_type, c_auto) == 0)
				{
					if (port == c_smtp_over_ssl_port)
					{
						ssl_type = c_ssl;
					}
					else
					{
						ssl_type = c_tls;
					}
				}
			}

			tcp_client.Connect(server, port);
			tcp_client.ReceiveTimeout = c_timeout;
			tcp_client.SendTimeout = c_timeout;

			// Only the resolved ssl_type decides the wrapping here, so a literal "SSL" wraps the
			// socket even when ssl_flag is false.
			if (string.Compare(ssl_type, c_ssl) == 0)
			{
				SslStream ssl_stream = new SslStream(tcp_client.GetStream(), false, OnRemoteCertificateValidationCallback);
				ssl_stream.AuthenticateAsClient(server);
				stream = ssl_stream;
			}
			else
			{
				stream = tcp_client.GetStream();
			}

			string res = ServerAccess(stream, "", true);
			if (res.IndexOf("2") != 0)
			{
				throw new MdrException(901, "SMTPサーバー接続エラー:" + res);
			}
		}

		private void DisConnect(Stream stream)
		{
			ServerAccess(stream, "QUIT\r\n", true);
		}

		/// <summary>
		/// Sends EHLO, upgrades with STARTTLS when the mode is TLS, then picks and runs one AUTH
		/// mechanism. A 502 reply to AUTH skips the credentials without an error.
		/// </summary>
		private void Authenticate(TcpClient tcp_client, ref System.IO.Stream stream, string server, bool ssl_flag, string ssl_type, string auth_type, string user, string pass)
		{
			string res = "";
			string outstr = "";
			string fqdn = System.Net.Dns.GetHostName();
			if (fqdn == null)
			{
				fqdn = "";
			}
			// Builds the EHLO name from the host name. Underscores become hyphens, a name not
			// starting with a letter, digit or hyphen falls back to a fixed word, and the fixed
			// suffix is always appended.
			fqdn = fqdn.Replace("_", "-");
			if (System.Text.RegularExpressions.Regex.IsMatch(fqdn, "^[a-zA-Z0-9-]") == false)
			{
				fqdn = "";
			}
			if (fqdn == "")
			{
				fqdn = "machineName";
			}
			fqdn = fqdn + ".maildereport";

			res = ServerAccess(stream, "EHLO " + fqdn + "\r\n", true);
			if (res.IndexOf("2") != 0)
			{
				throw new MdrException(902, "EHLOエラー(1):" + res);
			}

			// A multi-line EHLO reply can come in several reads. The final line starts with "250 "
			// (space rather than hyphen), so up to three extra reads are appended until it
			// appears.
			for (int i = 0; i < 3; i++)
			{
				if (res.IndexOf("250 ") >= 0)
				{
					break;
				}
				res += ServerAccess_retry(stream, true);
			}
			if (res.IndexOf("250 ") < 0)
			{
				throw new MdrException(902, "EHLOエラー(1):" + res);
			}

			if (ssl_flag)
			{
				if (string.Compare(ssl_type, c_tls) == 0)
				{
					res = ServerAccess(stream, "STARTTLS\r\n", true);
					if (res.IndexOf("2") != 0)
					{
						throw new MdrException(903, "STARTTLSエラー:" + res);
					}
					// The TLS stream wraps the raw socket stream, not the previous stream, and
					// replaces it for every later command.
					SslStream ssl_stream = new SslStream(tcp_client.GetStream(), false, OnRemoteCertificateValidationCallback);
					ssl_stream.AuthenticateAsClient(server);
					stream = ssl_stream;

					// EHLO is sent again after the handshake and its reply overwrites res, so AUTH
					// detection below uses the capabilities offered over TLS.
					res = ServerAccess(stream, "EHLO " + fqdn + "\r\n", true);
					if (res.IndexOf("2") != 0)
					{
						throw new MdrException(904, "EHLOエラー(2):" + res);
					}

					for (int i = 0; i < 3; i++)
					{
						if (res.IndexOf("250 ") >= 0)
						{
							break;
						}
						res += ServerAccess_retry(stream, true);
					}
					if (res.IndexOf("250 ") < 0)
					{
						throw new MdrException(902, "EHLOエラー(1):" + res);
					}
				}
			}

			auth_type = auth_type.ToUpper();
			// Detection runs only when a user name is given. LOGIN is preferred, then PLAIN, then
			// CRAM-MD5. If none is advertised, auth_type stays AUTO and no AUTH command is sent.
			if (!string.IsNullOrEmpty(user))
			{
				if (string.IsNullOrEmpty(auth_type) || string.Compare(auth_type, c_auto) == 0 )
				{
					// 自動判別
					if (CheckAuthType(res, c_login))
					{
						auth_type = c_login;
					}
					else if (CheckAuthType(res, c_plain))
					{
						auth_type = c_plain;
					}
					else if (CheckAuthType(res, c_cram_md5))
					{
						auth_type = c_cram_md5;
					}
				}
			}
			if (!string.IsNullOrEmpty(auth_type) && string.Compare(auth_type, c_auto) != 0)
			{
				if (string.Compare(auth_type, c_login) == 0)
				{
					res = ServerAccess(stream, c_auth + " " + c_login + "\r\n", true);
					if (res.IndexOf("502") != 0)
					{
						if (res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
						{
							throw new MdrException(905, "AUTH LOGINエラー(1):" + res);
						}

						res = ServerAccess(stream, EncodeBase64(user, 0, true) + "\r\n", true);
						if (res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
						{
							throw new MdrException(906, "AUTH LOGINエラー(2):" + res);
						}

						res = ServerAccess(stream, EncodeBase64(pass, 0, true) + "\r\n", true);
						if (res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
						{
							throw new MdrException(907, "AUTH LOGINエラー(3):" + res);
						}
					}
				}
				else if (string.Compare(auth_type, c_plain) == 0)
				{
					res = ServerAccess(stream, c_auth + " " + c_plain + "\r\n", true);
					if (res.IndexOf("502") != 0)
					{
						if (res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
						{
							throw new MdrException(908, "AUTH PLAINエラー(1):" + res);
						}

						// PLAIN credentials are the user as authorisation identity, then the user
						// again as authentication identity, then the password, separated by NUL
						// characters and base64-encoded.
						outstr = user + "\0" + user + "\0" + pass;

						res = ServerAccess(stream, EncodeBase64(outstr, 0, true) + "\r\n", true);
						if (res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
						{
							throw new MdrException(909, "AUTH PLAINエラー(2):" + res);
						}
					}
				}
				else if (string.Compare(auth_type, c_cram_md5) == 0)
				{
					res = ServerAccess(stream, c_auth + " " + c_cram_md5 + "\r\n", true);
					if (res.IndexOf("502") != 0)
					{
						if (res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
						{
							throw new MdrException(910, "CRAM-MD5エラー(1):" + res);
						}

						// The 334 reply carries a base64 challenge after the first space. The
						// response is "user hexdigest", base64-encoded. If the reply has no space,
						// only "user " is sent.
						outstr = user + " ";
						if (res.IndexOf(" ") >= 0)
						{
							outstr += CreateCram_Md5(Convert.FromBase64String(res.Substring(res.IndexOf(" ") + 1)), pass);
						}

						res = ServerAccess(stream, EncodeBase64(outstr, 0, true) + "\r\n", true);
						if (res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
						{
							throw new MdrException(911, "CRAM-MD5エラー(2):" + res);
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs one mail transaction for a single recipient. It sends MAIL FROM and RCPT TO, then
		/// DATA with headers, the text body, any attachments and the terminating dot line.
		/// </summary>
		private void Send(TcpClient tcp_client, Stream stream, string from_adr, string to_adr, string subject, string body, List<string> files)
		{
			string res = "";
			string outstr = "";
			string mime_boundary = "";

			from_adr = from_adr.Trim();
			// MailAddress parses forms such as "Name <a@b>", and only the bare address goes into
			// the envelope commands.
			MailAddress ma = new MailAddress(from_adr);

			res = ServerAccess(stream, "MAIL FROM:<" + ma.Address + ">\r\n", true);
			if(res.IndexOf("2") != 0)
			{
				throw new MdrException(912, "MAIL FROMエラー:" + res);
			}

			to_adr = to_adr.Trim();
			ma = new MailAddress(to_adr);

			res = ServerAccess(stream, "RCPT TO:<" + ma.Address + ">\r\n", true);
			if(res.IndexOf("2") != 0)
			{
				throw new MdrException(913, "RCPT TOエラー:" + res);
			}

			tcp_client.ReceiveTimeout = c_data_timeout;
			tcp_client.SendTimeout = c_data_timeout;

			res = ServerAccess(stream, "DATA\r\n", true);
			// DATA normally answers 354, which is why a reply starting with "3" is accepted here.
			if(res.IndexOf("2") != 0 && res.IndexOf("3") != 0)
			{
				throw new MdrException(914, "DATAエラー(1):" + res);
			}

			//ここから、ヘッダの作成
			ma = new MailAddress(from_adr);

			outstr = "X-Mail-Agent: NonMailNet by RalroLin\r\n";

			// Display names and the subject become encoded words only when they contain a
			// character that takes more than one Shift-JIS byte; an empty display name yields
			// nothing before "<".
			outstr+= "From: "+EncodeBase64(ma.DisplayName, 1, false)+"<"+ma.Address+">\r\n";

			ma = new MailAddress(to_adr);
			outstr+= "TO: "+EncodeBase64(ma.DisplayName, 1, false)+"<"+ma.Address+">\r\n";

			outstr+= "SUBJECT: "+EncodeBase64(subject, 1, false)+"\r\n";
			outstr+= "MIME-Version: 1.0\r\n";

			if (files != null && files.Count > 0)
			{
				//MIMEヘッダを付ける
				Random r = new Random(Environment.TickCount);

				// The boundary joins a random 8-digit number, zero-padded to 10 digits, with the
				// current tick count padded to 20 digits.
				mime_boundary = "----=_MultiPart_" + r.Next(10000000, 99999999).ToString("0000000000") + "_" + DateTime.Now.Ticks.ToString("00000000000000000000");

				outstr += "Content-Type: multipart/mixed; boundary=\""+mime_boundary+"\"\r\n";
				// The empty line ends the top-level header, and the first boundary opens the text
				// part whose headers follow.
				outstr += "\r\n--" + mime_boundary+"\r\n";
			}

			ServerAccess(stream, outstr, false);

			// Without attachments these two lines continue the top-level header, and the blank
			// line after them ends it.
			outstr="Content-Type: text/plain; charset=\""+m_charset+"\"\r\n";
			outstr+="Content-Transfer-Encoding: "+m_charbit+"\r\n\r\n";

			//本文を送信
			//必ず CRLF で終わっている必要がある
			body = body.Replace("\r\n", "\n");
			body = body.Replace("\r", "\n");
			body = body.Replace("\n", "\r\n");

			if (!(body.EndsWith("\r\n")))
			{
				body += "\r\n";
			}

			// The base64 form splits the encoded body into lines of 72 characters.
			if (String.Compare(m_charbit.ToLower(), "base64") == 0)
			{
				string str = EncodeBase64(body, 0, true);
				while (!string.IsNullOrEmpty(str))
				{
					if (str.Length >= 72)
					{
						outstr+= str.Substring(0, 72) + "\r\n";
						str = str.Substring(72);
					}
					else
					{
						outstr += str + "\r\n";
						str = "";
					}
				}
			}
			else
			{
				outstr += body;
				// The dot at the start of every body line is doubled, so the server neither takes
				// a line holding a single dot as the end of DATA nor drops the leading dot.
				outstr = outstr.Replace("\r\n.", "\r\n..");
			}

			res = ServerAccess(stream, outstr, false);

			//添付ファイルを送信
			if (files != null && files.Count > 0)
			{
				for (int i=0; i<files.Count; i++)
				{
					// Each entry is "path|content-type". Appending "|" guarantees at least two
					// parts, so "report.pdf" yields an empty type. The entry in the caller's list
					// is changed in place.
					files[i] += "|";
					string[] parts = files[i].Split('|');
					parts[0] = parts[0].Trim();
					parts[1] = parts[1].Trim();

					// Paths that are empty or do not exist are skipped without an error.
					if (!string.IsNullOrEmpty(parts[0]) && File.Exists(parts[0]))
					{
						AttachmentFile(stream, mime_boundary, parts[0], parts[1]);
					}
				}
				// 最後の区切り
				ServerAccess(stream, "\r\n--" + mime_boundary + "--\r\n", false);
			}

			// The lone dot line ends DATA, and the server's final reply must start with "2".
			res = ServerAccess(stream, "\r\n.\r\n", true);
			if(res.IndexOf("2") != 0)
			{
				throw new MdrException(915, "DATAエラー(2):" + res);
			}
		}

		/// <summary>
		/// Returns 0 when the server accepts MAIL FROM after connect and login, and 1 when it does
		/// not. Failures surface as MdrException, with unexpected exceptions wrapped as code 916.
		/// </summary>
		public int ConnectionCheck(string server, int port, string auth_type,
			bool ssl_flag, string ssl_type, string user, string pass, string from_adr)
		{
			int ret = 0;

			//複数のスレッドからの送信の時に、スレッドセーフにするためにロック
			lock(lock_object)
			{
				TcpClient tcp_client = null;
				Stream stream = null;
				try
				{
					// Ticks divided by 10000 give milliseconds. For example, if the last session
					// ended 2000 ms ago, the wait is 3000 ms. The initial value 0 makes the wait
					// negative, so no sleep happens.
					long wait = (long)System.Math.Round(c_send_interval - ((DateTime.Now.Ticks - m_last_tick) / 10000.0));
					if (wait > 0)
					{
						Thread.Sleep((int)wait);
					}

					tcp_client = new TcpClient();

					Connect(tcp_client, ref stream, server, port, ssl_flag, ref ssl_type);

					Authenticate(tcp_client, ref stream, server, ssl_flag, ssl_type, auth_type, user, pass);

					from_adr = from_adr.Trim(); 
			
					MailAddress ma = new MailAddress(from_adr);

					string str = ServerAccess(stream, "MAIL FROM:<" + ma.Address + ">\r\n", true);
					if(str.IndexOf("2") != 0)
					{
						ret = 1;
					}

					//切断
					DisConnect(stream);
				}
				catch(MdrException ex)
				{
					throw ex;
				}
				catch(Exception ex)
				{
					throw new MdrException(916, ex.Message);
				}
				finally
				{
					if (stream != null)
					{
						stream.Dispose();
						stream = null;
					}
					if (tcp_client != null)
					{
						tcp_client.Close();
						tcp_client = null;
					}

					// Recorded in finally, so a failed session also starts the five-second gap.
					m_last_tick = System.DateTime.Now.Ticks;
				}
			}

			return ret;
		}

		/// <summary>
		/// Full send with the same locking, throttling and cleanup as ConnectionCheck. Unexpected
		/// exceptions are wrapped as code 917.
		/// </summary>
		public void Send(string server, int port, string auth_type,
			bool ssl_flag, string ssl_type, string user, string pass, string from_adr, string to_adr, string subject, string body, List<string> files)
		{
			//複数のスレッドからの送信の時に、スレッドセーフにするためにロック
			lock(lock_object)
			{
				TcpClient tcp_client = null;
				Stream stream = null;
				try
				{
					long wait = (long)System.Math.Round(c_send_interval - ((DateTime.Now.Ticks - m_last_tick) / 10000.0));
					if (wait > 0)
					{
						Thread.Sleep((int)wait);
					}

					tcp_client = new TcpClient();

					Connect(tcp_client, ref stream, server, port, ssl_flag, ref ssl_type);

					Authenticate(tcp_client, ref stream, server, ssl_flag, ssl_type, auth_type, user, pass);

					Send(tcp_client, stream, from_adr, to_adr, subject, body, files);

					DisConnect(stream);
				}
				catch(MdrException ex)
				{
					throw ex;
				}
				catch(Exception ex)
				{
					throw new MdrException(917, ex.Message);
				}
				finally
				{
					if (stream != null)
					{
						stream.Dispose();
						stream = null;
					}
					if (tcp_client != null)
					{
						tcp_client.Close();
						tcp_client = null;
					}

					m_last_tick = System.DateTime.Now.Ticks;
				}
			}
		}

		private bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			// The certificate is accepted only when the platform reports no chain, name or
			// availability error.
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Writes the request, if any, in the configured charset. When has_res is true it keeps
		/// reading until the accumulated bytes, decoded as ASCII, end with CRLF or a read returns
		/// 0. A null stream or has_res false gives "".
		/// </summary>
		private string ServerAccess(Stream stream, string request, bool has_res)
		{
			string res_str = "";

			if (stream != null)
			{
				if (!string.IsNullOrEmpty(request))
				{
					byte[] req = Encoding.GetEncoding(m_charset).GetBytes(request.ToCharArray());
					stream.Write(req, 0, req.Length);
					stream.Flush();
				}

				if (has_res)
				{
					byte[] prev = new byte[]{};
					bool receive_flag = false;
					do
					{
						// Each read may hold only part of a reply, so the bytes read so far are
						// carried in prev and the whole text is decoded again each time.
						byte[] buf = new byte[1024 * 1024];  //1MB

						int size = stream.Read(buf, 0, buf.Length);
						if (size > 0)
						{
							byte[] buf2 = new byte[size];
							System.Array.Copy(buf, buf2, size);
							buf = buf2;

							buf2 = new byte[size + prev.Length];
							System.Array.Copy(prev, buf2, prev.Length);
							buf.CopyTo(buf2, prev.Length);

							prev = buf2;

							res_str = Encoding.ASCII.GetString(prev);

							if (res_str.EndsWith("\r\n"))
							{
								receive_flag = true;
							}
						}
						else
						{
							receive_flag = true;
						}
					}while(!receive_flag);
				}
			}

			return res_str;
		}

		/// <summary>
		/// Reads one more reply chunk without sending anything, to collect the remaining lines of a
		/// multi-line EHLO reply.
		/// </summary>
		private string ServerAccess_retry(Stream stream, bool has_res)
		{
			string res_str = "";

			if (stream != null)
			{
				if (has_res)
				{
					byte[] prev = new byte[]{};
					bool receive_flag = false;
					do
					{
						byte[] buf = new byte[1024 * 1024];  //1MB

						int size = stream.Read(buf, 0, buf.Length);
						if (size > 0)
						{
							byte[] buf2 = new byte[size];
							System.Array.Copy(buf, buf2, size);
							buf = buf2;

							buf2 = new byte[size + prev.Length];
							System.Array.Copy(prev, buf2, prev.Length);
							buf.CopyTo(buf2, prev.Length);

							prev = buf2;

							res_str = Encoding.ASCII.GetString(prev);

							if (res_str.EndsWith("\r\n"))
							{
								receive_flag = true;
							}
						}
						else
						{
							receive_flag = true;
						}
					}while(!receive_flag);
				}
			}

			return res_str;
		}

		/// <summary>
		/// Splits the reply at CR and returns true for the first line where the keyword's first
		/// position is greater than that of "AUTH", with a missing "AUTH" counting as -1. For
		/// example, in "250-AUTH PLAIN LOGIN" AUTH is at 4 and LOGIN at 15.
		/// </summary>
		private bool CheckAuthType(string response, string keyword)
		{
			bool ret = false;
			string [] res_list = response.Split('\r');
			for (int i = 0; i < res_list.Length; i++)
			{
				//EHLO Maildereplort (hogehoge@hugahuga)
				//250-PIPELINING
				//250-SIZE 20971520
				//250-ETRN
				//250-STARTTLS
				//250-AUTH=PLAIN
				//250-AUTH PLAIN LOGIN CRAM-MD5
				//250-ENHANCEDSTATUSCODES
				//250-8BITMIME
				//250 DSN
				if (res_list[i].ToUpper().IndexOf(c_auth) < res_list[i].ToUpper().IndexOf(keyword))
				{
					ret = true;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Mode 0 gives bare base64 of the charset bytes. Any other mode gives an encoded word
		/// "=?charset?B?...?=". Null or empty input gives "".
		/// </summary>
		private string EncodeBase64(string str, int mode, bool always_encode)
		{
			string buf="";

			if (!string.IsNullOrEmpty(str))
			{
				// When encoding is optional, a string whose character count equals its Shift-JIS
				// byte count has only single-byte characters and is returned unchanged.
				if (!always_encode && str.Length == Encoding.GetEncoding("Shift-JIS").GetByteCount(str))
				{
					return str;
				}
				else
				{
					Encoding enc = Encoding.GetEncoding(m_charset);
					if(mode==0)
					{
						buf = Convert.ToBase64String(enc.GetBytes(str));
					}
					else
					{
						buf =  "=?" + m_charset + "?B?" + Convert.ToBase64String(enc.GetBytes(str)) + "?=";
					}
				}
			}
			return buf;
		}

		/// <summary>
		/// HMAC-MD5 of the challenge keyed with the password's ASCII bytes, written as lowercase
		/// hex; 16 digest bytes give 32 characters.
		/// </summary>
		private string CreateCram_Md5(byte[] challenge, string pass)
		{
			byte[] pass_data = Encoding.ASCII.GetBytes(pass);
			HMACMD5 hmac_md5 = new HMACMD5(pass_data);
			byte[] digest = hmac_md5.ComputeHash(challenge);

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < digest.Length; i++)
			{
				sb.Append(digest[i].ToString("x2"));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Writes one MIME part for a file: a boundary, headers with the encoded file name, then
		/// the content as base64 lines. Any error is wrapped as MdrException 918.
		/// </summary>
		private byte[] AttachmentFile(Stream stream, string mime_boundary, string path, string content_type)
		{
			byte[] buf = new byte[0];

			try
			{
				//バイナリファイルを読み込む
				using (BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read)))
				{
					string file_name = System.IO.Path.GetFileName(path);

					StringBuilder file_data = new StringBuilder();
					string str = "";
					str+="\r\n--" + mime_boundary+"\r\n";

					if (string.IsNullOrEmpty(content_type))
					{
						str += "Content-Type: application/octet-stream;\r\n";
					}
					else
					{
						str += "Content-Type: " + content_type + ";\r\n";
					}
					str+="\tname=\""+EncodeBase64(file_name, 1, false)+"\"\r\n";
					str+="Content-Transfer-Encoding: base64\r\n";
					str+="Content-Disposition: attachment;\r\n";
					str+="\tfilename=\""+EncodeBase64(file_name, 1, false)+"\"\r\n";
					str+="\r\n";

					ServerAccess(stream, str, false);

					FileInfo fi = new FileInfo(path);
					long pos = 0;
					// The file is read one byte at a time into buf. Every 54 bytes are sent as one
					// base64 line of 72 characters, since 54 × 4 / 3 = 72.
					while(pos < fi.Length)
					{
						System.Array.Resize<Byte>(ref buf, buf.Length + 1);
						br.Read(buf, buf.GetLength(0) - 1, 1);
						pos++;

						if (buf.Length >= 54)
						{
							str =  Convert.ToBase64String(buf) + "\r\n";
							ServerAccess(stream, str, false);
							buf = new byte[0];
						}
					}

					// The remaining 1 to 53 bytes form a last, padded line, which leaves buf empty
					// for the return.
					if (buf.Length >= 1)
					{
						str =  Convert.ToBase64String(buf) + "\r\n";
						ServerAccess(stream, str, false);
						buf = new byte[0];
					}

				}
			}
			catch(Exception ex)
			{
				throw new MdrException(918, ex.Message);
			}

			return buf;
		}

		/// <summary>
		/// Sends with automatic AUTH and TLS selection and uses the configured RecieveAddress as
		/// the From address.
		/// </summary>
		public static void Send(MailConf mail_conf, string to_adrs, string subject, string str_msg, List<string> send_files)
		{
			MngrSmtp mngr_smtp = new MngrSmtp();

			mngr_smtp.Send(mail_conf.SmtpServer, mail_conf.SmtpPort, c_auto,
				mail_conf.SmtpSsl, c_auto, mail_conf.User, mail_conf.Password,
				mail_conf.RecieveAddress, to_adrs, subject, str_msg, send_files);
		}

		public static int ConnectionCheck(MailConf mail_conf)
		{
			int ret = 0;

			MngrSmtp mngr_smtp = new MngrSmtp();

			try
			{
				ret = mngr_smtp.ConnectionCheck(mail_conf.SmtpServer, mail_conf.SmtpPort, c_auto,
														mail_conf.SmtpSsl, c_auto, mail_conf.User, mail_conf.Password,
														mail_conf.RecieveAddress);
			}
			catch(Exception)
			{
				// Any failure, including an MdrException, maps to 2, so callers see 0 for
				// accepted, 1 for sender refused and 2 for error.
				ret = 2;
			}

			return ret;
		}
	}
}
