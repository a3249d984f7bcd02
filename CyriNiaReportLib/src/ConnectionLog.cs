/*
 * Keeps a capped binary log of sent and received messages in a file named connect under a given
 * folder. The file starts with a 32-bit record count, followed by records that
 * ConnectLogRecord.Write stores as a date string, a type integer and three strings. ConnectionLog
 * loads the whole file into LogList, appends either the in-memory list or one record, and on load
 * trims the file to the newest 500 entries. Every open goes through FileOpen, which waits out
 * locks held elsewhere, and failures surface as MdrException with codes 201 to 207.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;

// 接続ログ
// connect　バイナリ書き込み
namespace CyriNiaReportLib
{
	/// <summary>
	/// One log entry. The parameterless constructor leaves the strings null so that Read can fill
	/// them and IsNull can flag a record that was never read.
	/// </summary>
	public class ConnectLogRecord
	{
		// メッセージタイプ
		public enum MessageType
		{
			send,       // 送信
			recieve,    // 受信
		};

		private DateTime m_date_time;
		private MessageType m_type;
		private string m_address;
		private string m_subject;
		private string m_body;

		public ConnectLogRecord() { }

		public ConnectLogRecord(DateTime date_time, MessageType msg_type, string adrs, string subject, string body)
		{
			m_date_time = date_time;
			m_type = msg_type;
			m_address = adrs;
			m_subject = subject;
			m_body = body;
		}

		public string Date
		{
			get
			{
				return m_date_time.ToString();
			}
		}

		public string Type
		{
			get
			{
				return (m_type == MessageType.send) ? "送信" : "受信";
			}
		}

		public string Address
		{
			get
			{
				return m_address;
			}
		}

		public string Subject
		{
			get
			{
				return m_subject;
			}
		}

		public string Body
		{
			get
			{
				return m_body;
			}
		}

		public bool IsNull
		{
			get
			{
				// A record stays null when Read found the stream already at its end, so
				// ConnectionLog.Read skips it instead of listing an empty entry.
				return (null == m_address || null == m_subject || null == m_body);
			}
		}

		public void Read(BinaryReader reader)
		{
			// A PeekChar result of -1 means no data is left, so the record is left unset instead
			// of throwing. A header count larger than the stored records therefore ends in skipped
			// entries.
			if (reader.PeekChar() != -1)
			{
				try
				{
					string date_time = reader.ReadString();
					// The "u" format that Write uses ends in Z. The Z is removed before parsing so
					// DateTime.Parse keeps the stored clock time instead of converting it from UTC
					// to local time.
					m_date_time = DateTime.Parse(date_time.TrimEnd(new char[] { 'Z' }));
					// Fields must be read in exactly the order and types that Write uses, or every
					// later field is misread.
					m_type = (MessageType)reader.ReadInt32();
					m_address = reader.ReadString();
					m_subject = reader.ReadString();
					m_body = reader.ReadString();
				}
				catch(Exception e)
				{
					throw new MdrException(201, e.Message);
				}
			}
		}

		public void Write(BinaryWriter writer)
		{
			try
			{
				// The "u" format drops fractional seconds, so a record that is read back loses
				// sub-second precision.
				writer.Write(m_date_time.ToString("u"));
				writer.Write((int)m_type);
				writer.Write(m_address);
				writer.Write(m_subject);
				writer.Write(m_body);
			}
			catch (Exception e)
			{
				throw new MdrException(202, e.Message);
			}
		}
	}

	public class ConnectionLog
	{
		private List<ConnectLogRecord> m_connect_log_list = new List<ConnectLogRecord>();
		/// <summary>
		/// Last write time seen by CheckUpdateLog. MinValue means the log has not been checked yet.
		/// </summary>
		private DateTime m_log_date = DateTime.MinValue;

		private static readonly string c_log_file_name = @"connect";
		private static readonly int c_file_wait_time = 300;
		private static readonly int c_max_connect_record_count = 500;

		public List<ConnectLogRecord> LogList { get { return m_connect_log_list; } }

		public void Read(string path)
		{
			try
			{
				string	file_path = Path.Combine(path, c_log_file_name);
				if (File.Exists(file_path))
				{
					using (BinaryReader reader = new BinaryReader(FileOpen(file_path, FileMode.Open, FileAccess.Read, FileShare.Read)))
					{
						m_connect_log_list.Clear();
						// The leading count drives the loop, and any bytes past that many records
						// are ignored.
						int count = reader.ReadInt32();
						for(int i=0; i<count; i++)
						{
							var rec = new ConnectLogRecord();
							rec.Read(reader);
							if (!rec.IsNull)
								m_connect_log_list.Add(rec);
						}
					}

					// レコード件数の制限
					if (m_connect_log_list.Count > c_max_connect_record_count)
					{
						// Removes the oldest entries from the front and keeps the last 500. For
						// example, 620 records read drop the first 120, and the trimmed list is
						// written back so the file shrinks too.
						m_connect_log_list.RemoveRange(0, m_connect_log_list.Count - c_max_connect_record_count);
						Write(path);
					}
				}
			}
			catch (MdrException e)
			{
				// MdrException from a record read or from FileOpen passes through with its own
				// code instead of being wrapped as 203.
				throw e;
			}
			catch(Exception e)
			{
				throw new MdrException(203, e.Message);
			}
		}

		private void Write(string path)
		{
			try
			{
				string file_path = Path.Combine(path, c_log_file_name);
				// FileMode.Create truncates the file, so it is rebuilt from the current count and
				// list alone.
				using (BinaryWriter writer = new BinaryWriter(FileOpen(file_path, FileMode.Create, FileAccess.Write, FileShare.None)))
				{
					writer.Write(m_connect_log_list.Count);
					foreach (var rec in m_connect_log_list)
					{
						rec.Write(writer);
					}
				}
			}
			catch (MdrException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new MdrException(204,e.Message);
			}
		}

		public void AppendRecords(string path)
		{
			try
			{
				int count = 0;
				string file_path = Path.Combine(path, c_log_file_name);
				if (File.Exists(file_path))
				{
					using (BinaryReader reader = new BinaryReader(FileOpen(file_path, FileMode.Open, FileAccess.Read, FileShare.Read)))
					{
						count = reader.ReadInt32();
					}
				}

				// The count is read and the reader closed first, then the file is reopened for
				// writing without truncation. Writing the new count at offset 0 replaces the old
				// four bytes, and seeking to the end puts the new records after the existing ones.
				// For example, a file holding 3 records plus a list of 2 gets the header 5.
				using (BinaryWriter writer = new BinaryWriter(FileOpen(file_path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None)))
				{
					count += m_connect_log_list.Count;
					writer.Write(count);
					writer.Seek(0, SeekOrigin.End);
					foreach (var rec in m_connect_log_list)
					{
						rec.Write(writer);
					}
				}
			}
			catch (MdrException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new MdrException(205, e.Message);
			}
		}

		/// <summary>
		/// Adds one record without loading the file, following the same read-count, rewrite-header,
		/// seek-to-end steps as AppendRecords with an increment of one.
		/// </summary>
		public static void AppendRecord(string path, ConnectLogRecord record)
		{
			try
			{
				int count = 0;
				string file_path = Path.Combine(path, c_log_file_name);
				if (File.Exists(file_path))
				{
					using (BinaryReader reader = new BinaryReader(FileOpen(file_path, FileMode.Open, FileAccess.Read, FileShare.Read)))
					{
						count = reader.ReadInt32();
					}
				}

				using (BinaryWriter writer = new BinaryWriter(FileOpen(file_path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None)))
				{
					count++;
					writer.Write(count);
					writer.Seek(0, SeekOrigin.End);
					record.Write(writer);
				}
			}
			catch (MdrException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new MdrException(206, e.Message);
			}
		}

		// 他のタスク/スレッドによってロックされている場合は待ってからアクセス
		private static FileStream FileOpen(string file, FileMode fmode, FileAccess faccess, FileShare fshare)
		{
			// The loop exits only through break after a successful open or through the 207 throw,
			// so the stream returned is never null.
			FileStream fs = null;
			while (true)
            {
                try
                {
                    // An IOException such as a sharing lock held by another process is retried
                    // every 300 ms with no limit. A missing file or folder and other exceptions
                    // end the loop as code 207.
                    fs = File.Open(file, fmode, faccess, fshare);
                }
                catch (IOException e) when (!(e is FileNotFoundException) && !(e is DirectoryNotFoundException))
                {
                    Thread.Sleep(c_file_wait_time);
                    continue;
                }
                catch (Exception e)
				{
					throw new MdrException(207, "FileMode=" + fmode.ToString() + ",FileAccess=" + faccess.ToString() + ",FileShare=" + fshare.ToString() + " " + e.Message);
				}
                break;
			}
			return fs;
		}

		// 更新日時のチェック
		public bool CheckUpdateLog(string path)
		{
			bool is_update = false;
			string file_path = Path.Combine(path, c_log_file_name);
			FileInfo fi = new FileInfo(file_path);
			// Returns true on the first call and whenever the file's last write time has moved
			// later since the previous call that returned true.
			if (m_log_date == DateTime.MinValue || m_log_date < fi.LastWriteTime)
			{
				m_log_date = fi.LastWriteTime;
				is_update = true;
			}
			return is_update;
		}
	}
}
