/*
 * Stores and reads user id and number pairs. A list of comma-separated id,number lines is kept in
 * a UTF-8 text file in the working directory. One registered pair is kept in a file under
 * SharedData.SavePath and passed through Dpapi.Encode and Dpapi.Decode. IdAndNumData parses one
 * line, rebuilds it, and orders entries by the id text after the hyphen, then by number. Key
 * generation and confirmation are handed to WrapCUserIdAndNumber.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DalreRo;

namespace CyriNiaReportLib
{
    public class UserIdAndNumber
    {
        static private readonly string m_setting_file = "id_setting";
        static private readonly string m_id_and_num_file = "id_and_num.txt";
        static private readonly char[] m_split_char_array = new char[] { '-' };

		/// <summary>
		/// One id,number line. A line without exactly one comma leaves both parts empty.
		/// </summary>
		public class IdAndNumData : IComparable
		{
			private string m_user_id = "";	//例:01-gmail.com
			private string m_num = "";

			public IdAndNumData( string user_id_and_number )
			{
				string[] splits = user_id_and_number.Split( new char[] { ',' } );
				if( splits != null && splits.Length == 2 )
				{
					m_user_id = splits[0];
					m_num = splits[1];
				}
			}

			/// <summary>
			/// Orders by the part of the id after '-' (for 01-gmail.com, that is gmail.com), then
			/// by number. A null obj makes this entry greater. If obj is another type, or either id
			/// does not split into exactly two parts, the entries count as equal.
			/// </summary>
			public int CompareTo(object obj)
			{
				int ret = 0;
				if(obj == null){
					return 1;
				}
			
				IdAndNumData idAndNumData = obj as IdAndNumData;
				if(idAndNumData != null){
					string[] splits = null;
					string thisStr = "";
					string otherStr = "";
				
					splits = m_user_id.Split( m_split_char_array );
					if( splits != null && splits.Length == 2 )
					{
						thisStr = splits[1];
						splits = idAndNumData.m_user_id.Split( m_split_char_array );
						if( splits != null && splits.Length == 2 )
						{
							otherStr = splits[1];
							ret = thisStr.CompareTo( otherStr );
							if( ret == 0 )
							{
								ret = m_num.CompareTo( idAndNumData.m_num );
							}
						}
					}
				}
				return ret;
			}

			/// <summary>
			/// Numeric part before the first '-': 01-gmail.com gives 1, and a non-numeric prefix
			/// gives 0.
			/// </summary>
			public int SerialNum
			{
				get
				{
					int ret = 0;
					try
					{
						string[] tmp = m_user_id.Split( m_split_char_array );
						if( tmp.Length > 0 )
						{
							ret = int.Parse( tmp[0] );
						}
					}
					catch( Exception )
					{
					}
					return ret;
				}
			}

			public string UserID
			{
				get
				{
					return m_user_id;
				}
			}

			public string Number
			{
				get
				{
					return m_num;
				}
			}

			/// <summary>
			/// Rebuilds the line format that the constructor reads; used by
			/// WriteUserIdAndNumberFile.
			/// </summary>
			public string UserIdAndNumber
			{
				get
				{
					return m_user_id + "," + m_num;
				}
			}
		}

        public static string KeyGenerator( string key, int serial_number )
        {
            WrapCUserIdAndNumber wrap = new WrapCUserIdAndNumber();
            return wrap.KeyGenerator( key, serial_number );
        }

        public static bool KeyConfirm( string id_str, string pass_str )
        {
            WrapCUserIdAndNumber wrap = new WrapCUserIdAndNumber();
            return wrap.KeyConfirm( id_str, pass_str );
        }

		/// <summary>
		/// Appends each non-empty line of ./id_and_num.txt, relative to the working directory, to
		/// the list without clearing it. A missing file or a null list adds nothing, and read
		/// errors are rethrown.
		/// </summary>
		public static void ReadUserIdAndNumberFile( List<IdAndNumData> id_num_list )
        {
            if( id_num_list == null )
                return;

            string path = "./" + m_id_and_num_file;
            if( File.Exists(path) )
            {
                try
                {
                    using( StreamReader sr = new StreamReader(path, Encoding.UTF8) )
                    {
                        while( sr.EndOfStream == false )
                        {
							string line = sr.ReadLine();
							if(string.IsNullOrEmpty(line) == false)
							{
								id_num_list.Add(new IdAndNumData(line));
                            }
                        }
                    }
                }
                catch( Exception ex )
                {
                    throw ex;
                }
            }
        }

		/// <summary>
		/// Overwrites the file with one line per entry, so an empty list leaves an empty file.
		/// </summary>
		public static void WriteUserIdAndNumberFile(List<IdAndNumData> id_num_list)
		{
			if (id_num_list == null)
			{
				return;
			}

			string path = "./" + m_id_and_num_file;

			try
			{
				using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
				{
					foreach (IdAndNumData id_num_data in id_num_list)
					{
						sw.WriteLine(id_num_data.UserIdAndNumber);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Returns true when the file is missing or was read, and false only on an exception. The
        /// ref values change only when the decoded text splits into exactly two parts.
        /// </summary>
        public static bool ReadRegisteredUserIdAndNumber( ref string user_id, ref string number )
        {
            bool ret = true;

            string path = Path.Combine( SharedData.SavePath, m_setting_file );
            if( File.Exists( path ) )
            {
                try
                {
                    using( BinaryReader br = new BinaryReader( File.Open( path, FileMode.Open, FileAccess.Read, FileShare.Read ) ) )
                    {
                        string tmp = br.ReadString();
                        tmp = Dpapi.Decode( tmp );
                        string[] splits = tmp.Split( new char[]{','} );
                        if( splits.Length == 2 )
                        {
                            user_id =  splits[0];
                            number = splits[1];
                        }
                    }
                }
                catch( Exception )
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes the encoded id,number string, then calls Commons.SetFileFullControl on the file.
        /// Any exception makes it return false.
        /// </summary>
        public static bool WriteRegisteredUserIdAndNumber( string user_id, string number )
        {
            bool ret = true;
            string path = Path.Combine( SharedData.SavePath, m_setting_file );
            try
            {
                using( BinaryWriter bw = new BinaryWriter( File.Open( path, FileMode.OpenOrCreate ) ) )
                {
                    string tmp = user_id + "," + number;
                    tmp = Dpapi.Encode( tmp );
                    bw.Write( tmp );
                }
                Commons.SetFileFullControl( path );
            }
            catch( Exception )
            {
                ret = false;
            }
            return ret;
        }
    }
}
