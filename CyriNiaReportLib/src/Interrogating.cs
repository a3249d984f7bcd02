/*
 * Holds the criteria for one report search and derives from them the report kind and how the
 * subject text is matched. The constructor does all the deriving, and the properties only return
 * the stored values.
 */
using System;
using System.Linq;

using Npgsql;

namespace CyriNiaReportLib
{
	public class Interrogating
	{
		// 検索探索の種類
		public enum ReportTypes {
			daily_report = 1,
			monthly_report = 2,
			monthly_report_details = 3,
			monthly_report_subject = 4,
			monthly_report_whole = 5,
			error_log = 100
		};
		
		private ReportTypes m_report_type;

		private int m_member_id;
		private DateTime m_start_date;          // 開始年月日
		private DateTime m_end_date;			// 終了年月日
		private string m_subject;

		public enum SearchTypes { nothing, contain, wildcard }
		SearchTypes m_search_type;

		public Interrogating(int rep_type_first, int rep_type_second, int mem_id, DateTime start_date, DateTime end_date, string subject)
		{
			m_member_id = mem_id;
			m_start_date = start_date;
			m_end_date = end_date;
			m_subject = subject;

			// A null or empty subject leaves the search type at its default, nothing; text
			// containing '*' or '?' is a wildcard pattern, and any other text is a contains
			// search.
			if (!string.IsNullOrEmpty(m_subject))
			{
				if (!(m_subject.Contains('*') || m_subject.Contains('?')))
				{
					m_search_type = SearchTypes.contain;
				}
				else {
					m_search_type = SearchTypes.wildcard;
				}
			}		

			// Only a first type of 1 sets the report kind. Otherwise, or for an unlisted second
			// type, it keeps the default 0, which matches no named member.
			if (rep_type_first == 1) {
				switch(rep_type_second)
				{
					default :
						break;
					case 0 :
						m_report_type = ReportTypes.daily_report;
						break;
					case 1 :	// 月報
						if (m_subject == "")
						{
							m_report_type = ReportTypes.monthly_report;
						}
						else {
							// A member id of -1 gives the subject report when start and end dates
							// are equal and the whole report when they differ; any other id gives
							// the details report.
							if (m_member_id == -1) {
								if (m_start_date == m_end_date) {
									m_report_type = ReportTypes.monthly_report_subject;
								}
								else {
									m_report_type = ReportTypes.monthly_report_whole;
								}
							}
							else {
								m_report_type = ReportTypes.monthly_report_details;
							}
						}
						break;
					case 2 :
						m_report_type = ReportTypes.error_log;
						break;
				}
			}
		}

		public ReportTypes ReportType
		{
			get {
				return m_report_type;
			}
		}

		public int MemberId
		{
			get {
				return m_member_id;
			}
		}

		public DateTime StartDate
		{
			get {
				return m_start_date;
			}
		}

		public DateTime EndDate
		{
			get {
				return m_end_date;
			}
		}

		public string Subject
		{
			get {
				return m_subject;
			}
		}

		public SearchTypes SearchType
		{
			get {
				return m_search_type;
			}
		}
	}
}
