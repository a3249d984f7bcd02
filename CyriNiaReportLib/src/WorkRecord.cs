namespace CyriNiaReportLib
{
    /// <summary>
    /// An immutable view of one work entry, though the array it returns can still be changed.
    /// </summary>
    public class WorkRecord
    {
        /// <summary>
        /// 件名
        /// </summary>
        private string m_subject;
        /// <summary>
        /// 摘要
        /// </summary>
        private string m_memo;
        /// <summary>
        /// 時刻
        /// </summary>
        private float[] m_work_times;

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="subject">件名</param>
        /// <param name="memo">摘要</param>
        /// <param name="times">時刻</param>
        public WorkRecord(string subject, string memo, float[] times)
        {
            m_subject = subject;
            m_memo = memo;
            // The caller's array is kept as it is, not copied, so later changes by the caller show
            // up here.
            m_work_times = times;
        }

        /// <summary>
        /// 件名
        /// </summary>
        public string Subject {
            get { return m_subject; }
        }
        /// <summary>
        /// 摘要
        /// </summary>
        public string Memo {
            get { return m_memo; }
        }
        /// <summary>
        /// 時刻
        /// </summary>
        public float[] WorkTimes {
            // This returns the stored array itself, so callers can change its elements.
            get { return m_work_times; }
        }
    }
}
