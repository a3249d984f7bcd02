/*
 * Error types. MdrException carries one error with its number, time, member ID and received-mail
 * ID. MdrExceptionList is an Exception that collects MdrError records for cases with several
 * errors. Both shapes use -1 for member and mail IDs that were not supplied; on MdrException they
 * can be filled in later through setters, whereas MdrError fixes them at construction.
 */
using System;
using System.Collections.Generic;

namespace CyriNiaReportLib
{
    // 例外　【単数宛先】
    public class MdrException :Exception
    {
        private int       m_err_num;// エラーの番号
		/// <summary>
		/// The initializer is overwritten by each constructor, so Date holds either the
		/// construction time or the time the caller supplied.
		/// </summary>
		private DateTime  m_date_time = new DateTime();// エラー発生日時
        private int       m_mem_id;// エラー会員ID
        private int       m_mail_id;// エラー受信メールID

        public MdrException(int err_num, string err_msg)
			:base(err_msg)
        {
			// Stamped with the local clock when the object is created, not when it is thrown.
			m_date_time = DateTime.Now;
            m_err_num = err_num;
			m_mem_id = -1;
			m_mail_id = -1;
        }
        public MdrException(DateTime date_time, int err_num, string err_msg)
            : base(err_msg)
        {
            m_date_time = date_time;
            m_err_num = err_num;
            m_mem_id = -1;
            m_mail_id = -1;
        }
        /// <summary>
        /// Copies only the message and the four fields; the source's inner exception, stack trace
        /// and Data are not carried over.
        /// </summary>
        public MdrException(MdrException exc)
            : base(exc.Message)
        {
            m_date_time = exc.m_date_time;
            m_err_num = exc.m_err_num;
            m_mem_id = exc.m_mem_id;
            m_mail_id = exc.m_mail_id;
        }
        // エラー番号
        public int Num
        {
            get
            {
                return m_err_num;
            }
        }
        // エラー日時
        public DateTime Date
        {
            get
            {
                return m_date_time;
            }
        }
        // 会員ID
        public int MemberId
        {
            get
            {
                return m_mem_id;
            }
            set
            {
                m_mem_id = value;
            }
        }
        // 受信メールID
        public int MailId
        {
            get
            {
                return m_mail_id;
            }
            set
            {
                m_mail_id = value;
            }
        }
    }
    // 例外リスト　【複数宛先】
    public class MdrExceptionList : Exception
    {
        /// <summary>
        /// Errors returns this list itself, so a caller that modifies it changes what ErrorCount
        /// and the indexer see.
        /// </summary>
        private List<MdrError> m_errors;// エラーリスト

        public MdrExceptionList()
        {
            m_errors = new List<MdrError>();
        }
        // エラー数
        public int ErrorCount
        {
            get
            {
                return m_errors.Count;
            }
        }
        // エラーリスト
        public List<MdrError> Errors
        {
            get
            {
                return m_errors;
            }
        }
        // エラー項目
        public MdrError this[int index]
        {
            get
            {
                // Index is zero-based; an index outside 0 to ErrorCount-1 throws
                // ArgumentOutOfRangeException from the List.
                return m_errors[index];
            }
        }
        // エラー追加
        public void Add(MdrError err)
        {
            m_errors.Add(err);
        }
    }
    // エラー
    public class MdrError
    {
        private int       m_err_num;// エラーの番号
        private string    m_message;// メッセージ
		private DateTime  m_date_time = new DateTime();// エラー発生日時
        private int       m_mem_id;// エラー会員ID
        private int       m_mail_id;// エラー受信メールID

        // コンストラクタ
        public MdrError(DateTime date_time, int err_num, string message)
		{
			m_date_time = date_time;
			m_err_num   = err_num;
			m_message   = message;
			m_mem_id    = -1;
			m_mail_id   = -1;
		}
		/// <summary>
		/// Use this overload when the member and received-mail IDs are known; the other overload
		/// sets both to -1.
		/// </summary>
		public MdrError(DateTime date_time, int err_num, string message, int mem_id, int rcv_mail_id)
		{
			m_date_time = date_time;
			m_err_num   = err_num;
			m_message   = message;
			m_mem_id    = mem_id;
			m_mail_id   = rcv_mail_id;
		}
		// エラー日時
		public DateTime Date
		{
			get
			{
				return m_date_time;
			}
		}
		// エラー番号
		public int Num
		{
			get
			{
				return m_err_num;
			}
		}
		// メッセッージ
		public string Message
		{
			get
			{
				return m_message;
			}
		}
		// 会員ID
		public int MemberId
		{
			get
			{
				return m_mem_id;
			}
		}
	    // 受信メールID
	    public int MailId
	    {
	        get
	        {
	            return m_mail_id;
	        }
	    }
   }
}
