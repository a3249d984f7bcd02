/*
 * Builds monthly work-time tables from a list of daily reports and outputs them three ways: as
 * printed pages through PrintPageEventArgs callbacks, as one worksheet per table in a spreadsheet
 * file, and as a bitmap of the first table. CreateDisplayData runs once per instance and groups
 * work times into ConvertData tables whose rows are subjects, the eight work names or members,
 * each row holding 31 day values; every output method calls it before reading the tables. Printing
 * is incremental: DrawPrintImage walks the table list, and DrawMonthlyReport draws rows until the
 * bottom margin is reached. The fields m_current_conv_list_index, m_cur_seq_index, m_start_y and
 * m_x_sum_list carry the position and running totals into the next page callback. InitForPrint
 * must reset that state before a print run, and CalcToPrintPage replays pages without drawing to
 * reach a chosen starting page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;

namespace CyriNiaReportLib
{
	/// <summary>
	/// 月報クラス
	/// </summary>
	public class ExportMonthlyReport : ExportBase
	{
		/// <summary>
		/// ページの幅
		/// </summary>
		private static readonly float c_width = 1026f;
		/// <summary>
		/// ページの高さ
		/// </summary>
		private static readonly float c_height = 180f;
		/// <summary>
		/// セルの長さ
		/// </summary>
		private static readonly float c_cell_x_length = 27f;
		/// <summary>
		/// セルの高さ
		/// </summary>
		private static readonly float c_cell_y_length = 12f;
		/// <summary>
		/// 【月報】
		/// </summary>
		private static readonly string c_monthly_label = "{0} {1}年{2}月";
		/// <summary>
		/// 【月報】からから【月報】
		/// </summary>
		private static readonly string c_monthly_whole_label = "{0} {1}年{2}月～{3}年{4}月";
		/// <summary>
		/// 作業件名
		/// </summary>
		private static readonly string c_work_title_label = "作業件名";
		/// <summary>
		/// 作業項目名
		/// </summary>
		private static readonly string c_work_title_label2 = "作業項目名";
		/// <summary>
		/// 作業内容
		/// </summary>
		private static readonly string c_job_description_label = "作業内容";
		/// <summary>
		/// 作業者
		/// </summary>
		private static readonly string c_worker_label = "作業者";
		/// <summary>
		/// NO
		/// </summary>
		private static readonly string c_number_label = "NO";
		/// <summary>
		/// 合計
		/// </summary>
		private static readonly string c_sum_label = "合計";
		/// <summary>
		/// マッチワード
		/// </summary>
		private static readonly string c_match_word = @"^[^\n]+([0-9]{4,4})年(0[1-9]|1[0-2])月$";
		/// <summary>
		/// datetimeフォーマット文字列
		/// </summary>
		private static readonly string c_datetime_format = "{0:D4}/{1:D2}/{2:D2}";
		/// <summary>
		/// フォント名
		/// </summary>
		private static readonly string c_font_name = "ＭＳ Ｐゴシック";

		/// <summary>
		/// DBの設定
		/// </summary>
		private PostgresConf m_db_conf;
		/// <summary>
		/// 検索条件
		/// </summary>
		private Interrogating m_interrogating;
		/// <summary>
		/// メンバコンフ配列
		/// </summary>
		ListMemberConf m_mem_conf_list;
		/// <summary>
		/// グループレコード
		/// </summary>
		List<GroupRecord> m_group_record_list;
		/// <summary>
		/// 日報配列
		/// </summary>
		List<DailyReport> m_dly_rep_list;
		/// <summary>
		/// 合計配列
		/// </summary>
		float[] m_x_sum_list;
		/// <summary>
		/// インデックス
		/// </summary>
		int m_cur_seq_index;
		/// <summary>
		/// 元データ格納済フラグ
		/// </summary>
		bool m_is_created;

		/// <summary>
		/// 変換データ配列
		/// </summary>
		List<ConvertData> m_conv_data_list;

		/// <summary>
		/// Y position where the next drawing step begins on the current page; DrawPrintImage sets
		/// it below the title band, DrawMonthlyReport advances it past the header and each row, and
		/// it goes back to 0 whenever a page break is signalled.
		/// </summary>
		float m_start_y;
		/// <summary>
		/// Index into m_conv_data_list of the table being printed; it keeps its value across page
		/// callbacks, so a table split by a page break resumes on the next page, and only
		/// InitForPrint sets it back to 0.
		/// </summary>
		int m_current_conv_list_index;
		/// <summary>
		/// カラムヘッダ配列
		/// </summary>
		string[] m_monthly_detail_columns_headers;
		/// <summary>
		/// 会社名
		/// </summary>
		string m_company_name = "";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="db_conf">DB情報</param>
		/// <param name="inquiry">検索条件</param>
		/// <param name="mem_conf_list">メンバコンフ配列</param>
		/// <param name="group_record_list">グループレコード配列</param>
		/// <param name="dly_rep_list">日報配列</param>
		public ExportMonthlyReport(PostgresConf db_conf, Interrogating inquiry, ListMemberConf mem_conf_list, List<GroupRecord> group_record_list, List<DailyReport> dly_rep_list)
		{
			// The lists are held by reference, so they are read only when the first output method
			// builds the tables.
			m_db_conf = db_conf;
			m_interrogating = inquiry;
			m_mem_conf_list = mem_conf_list;
			m_group_record_list = group_record_list;
			m_dly_rep_list = dly_rep_list;
			// Row index within the current table; together with m_current_conv_list_index it marks
			// where printing resumes.
			m_cur_seq_index = 0;
			// 32 running column totals: indices 0 to 30 hold day columns 1 to 31 and index 31, the
			// last, holds the grand total of all row sums.
			m_x_sum_list = Enumerable.Repeat<float>(0, 32).ToArray();
			// Stays empty until CreateDisplayData fills it, and m_is_created ensures that happens
			// only once.
			m_conv_data_list = new List<ConvertData>();
			m_start_y = 0;
			m_current_conv_list_index = 0;
			// False until the grouped tables are built; the first output call builds them, later
			// calls reuse them, and InitForPrint leaves this flag unchanged.
			m_is_created = false;

			//会社名
			DisplaySetting display_setting = new DisplaySetting();
			// A failure while loading the display settings is swallowed, and the finally block
			// then chooses between loaded and fallback values by testing WorkNameArray for null.
			try
			{
				display_setting.GetData(m_db_conf);
			}
			catch (Exception) {}
			finally
			{
				// Eight header names, one per row of a detail table; CreateDetailConvertData
				// builds exactly eight rows to match them.
				m_monthly_detail_columns_headers = new string[8];
				if (display_setting.WorkNameArray != null)
				{
					//会社名
					m_company_name = display_setting.CompanyName;
					// Legal-form markers are removed in full and abbreviated forms, with
					// full-width and half-width parentheses, so X株式会社 becomes X and (有)X becomes
					// X.
					m_company_name = m_company_name.Replace("株式会社", "");
					m_company_name = m_company_name.Replace("（株）", "");
					m_company_name = m_company_name.Replace("(株)", "");
					m_company_name = m_company_name.Replace("有限会社", "");
					m_company_name = m_company_name.Replace("（有）", "");
					m_company_name = m_company_name.Replace("(有)", "");

					//作業名称
					display_setting.WorkNameArray.CopyTo(m_monthly_detail_columns_headers, 0);
				}
				else
				{
					// This placeholder appears in every report heading when the settings could not
					// be read, and the default work names are used for the detail row labels.
					m_company_name = "--loading data error--";

					//作業名称（異常時）
					DisplaySetting.DefaultWorkNameArray.CopyTo(m_monthly_detail_columns_headers, 0);
				}
			}
		}
		/// <summary>
		/// 月報印刷画像を描画する
		/// </summary>
		/// <param name="e">PrintPageEventArgs</param>
		/// <param name="start_x">X位置</param>
		/// <param name="conv_data">日報表示型</param>
		void DrawMonthlyReport(PrintPageEventArgs e, int start_x, ConvertData conv_data)
		{
			//X位置設定
			float[] start_x_list = new float[35];
			// Column edges: index 0 is the row-number cell, 1 starts the five-cell-wide name
			// column, 2 to 32 start day cells 1 to 31, 33 starts the sum cell and 34 is the right
			// edge. With start_x 0 they run 0, 27, 162, 189 and so on up to 999 and 1026, which is
			// c_width.
			start_x_list[0] = start_x;
			start_x_list[1] = start_x_list[0] + c_cell_x_length;
			start_x_list[2] = start_x_list[1] + (c_cell_x_length * 5);
			for (int i = 3; i < start_x_list.Length; i++)
			{
				start_x_list[i] = start_x_list[i - 1] + c_cell_x_length;
			}

			//Y位置設定
			float[] start_y_list = new float[4];
			// Four row edges 12 units apart: row 0 holds the period heading, row 1 the member or
			// title line, row 2 the column captions, and edge 3 is where data rows begin.
			start_y_list[0] = m_start_y;
			for (int i = 1; i < start_y_list.Length; i++)
			{
				start_y_list[i] = start_y_list[i - 1] + c_cell_y_length;
			}

			// m_start_y moves to the bottom of the header; if that lies below the bottom margin
			// the header is deferred, the page is counted and the call returns with HasMorePages
			// set, leaving m_cur_seq_index as it was so the same table restarts on the next page.
			m_start_y = start_y_list[start_y_list.Length - 1];
			if ((int)m_start_y > e.MarginBounds.Bottom)
			{
				e.HasMorePages = true;
				m_start_y = 0;
				++m_current_page_number;
				return;
			}

			//フォント
			using (Font font = new Font(c_font_name, 8f))
			{
				Pen pen = new Pen(Color.Black, 1f);
				string text = "";

				// The first daily report fixes the month used for the day count, headings and
				// header holiday colouring, so the list must hold at least one report or this
				// index throws.
				DailyReport work_day = m_dly_rep_list[0];		//最初の作業日を取得
				int days = DateTime.DaysInMonth(work_day.Date.Year, work_day.Date.Month);	//最初の作業日現在のを日数を取得
				// The start-to-end report mixes months in one table, so it always shows 31 day
				// columns and colours holidays per row in the row loop instead of in the header.
				if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
				{
					//月報（開始～終了）の印刷画像
					days = 31;
				}

				// In the calculation pass nothing is drawn, but the position arithmetic above and
				// the row loop below still run, so page breaks and totals come out as in a real
				// print.
				if (!m_is_calc_for_print)
				{
					// Member reports put the first report's period on row 0 and group, member name
					// and table title on row 1; subject reports put the period or range on row 1
					// with the title from column edge 11 on, and label the name column with the
					// worker caption.
					if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report ||
						m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
					{
						//月報or作業者別\u3000件名別\u3000詳細の印刷画像
						text = string.Format(c_monthly_label, m_company_name, work_day.Date.Year, work_day.Date.Month);
						PrintMethods.DrawString(
							e.Graphics, text, font,
							new RectangleF(start_x_list[1], start_y_list[0], c_width - c_cell_x_length, c_cell_y_length),
							PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

						// The member comes from the search condition, not from the reports. The
						// group is found by binary search with a probe record built from the
						// member's group index, so m_group_record_list must be sorted in
						// GroupRecord's comparison order; with no match, the probe built with an
						// empty string supplies the name.
						MemberConf mem_conf = m_mem_conf_list.Find(m_interrogating.MemberId);
						GroupRecord group_rec = new GroupRecord(mem_conf.GroupIndex, "");
						int index = m_group_record_list.BinarySearch(group_rec);
						if (0 <= index)
						{
							group_rec = m_group_record_list[index];
						}

						text = string.Format("{0}\u3000{1}\u3000{2}",
							group_rec.Name, mem_conf.Name, conv_data.Title);
						PrintMethods.DrawString(
							e.Graphics, text, font,
							new RectangleF(start_x_list[1], start_y_list[1], start_x_list[start_x_list.Length - 2] - start_x_list[1], c_cell_y_length),
							PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

						PrintMethods.DrawString(
							e.Graphics, c_number_label, font,
							new RectangleF(start_x_list[0], start_y_list[2], c_cell_x_length, c_cell_y_length),
							PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

						if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report)
						{
							//月報の場合
							text = c_work_title_label;
						}
						else if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
						{
							//作業者別\u3000件名別\u3000詳細
							text = c_work_title_label2;
						}
						else
						{
							//月報から月報
							text = c_job_description_label;
						}
						PrintMethods.DrawString(
							e.Graphics, text, font,
							new RectangleF(start_x_list[1], start_y_list[2], start_x_list[2] - start_x_list[1], c_cell_y_length),
							PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
					}
					else
					{
						// monthly_report_subject shows the single month of the first report, while
						// monthly_report_whole shows the start and end months taken from the
						// search condition.
						if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
						{
							//月報（開始～終了）の印刷画像
							text = string.Format(c_monthly_whole_label, m_company_name,
								m_interrogating.StartDate.Year, m_interrogating.StartDate.Month,
								m_interrogating.EndDate.Year, m_interrogating.EndDate.Month);
						}
						else
						{
							//月報or作業者別\u3000件名別\u3000詳細の印刷画像
							text = string.Format(c_monthly_label, m_company_name,
								work_day.Date.Year, work_day.Date.Month);
						}
						PrintMethods.DrawString(
							e.Graphics, text, font,
							new RectangleF(start_x_list[1], start_y_list[1], c_width - c_cell_x_length, c_cell_y_length),
							PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

						// DrawStringInBounds keeps the title inside its cell, which matters when a
						// wildcard search joins many subjects; the cell starts at edge 11, for
						// example 405 when start_x is 0.
						PrintMethods.DrawStringInBounds(e.Graphics, conv_data.Title, font, Brushes.Black,
							new RectangleF(start_x_list[11], start_y_list[1], start_x_list[start_x_list.Length - 2] - start_x_list[11], c_cell_y_length),
							PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

						PrintMethods.DrawString(
							e.Graphics, c_number_label, font,
							new RectangleF(start_x_list[0], start_y_list[2], c_cell_x_length, c_cell_y_length),
							PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

						PrintMethods.DrawString(
							e.Graphics, c_worker_label, font,
							new RectangleF(start_x_list[1], start_y_list[2], start_x_list[2] - start_x_list[1], c_cell_y_length),
							PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
					}

					// One caption cell per day. In single-month reports a day is filled orange
					// when Holiday.IsHoliday reports it for the first report's month, and the fill
					// comes before the number so the number stays visible.
					for (int day = 0; day < days; day++)
					{
						RectangleF rect = new RectangleF(start_x_list[day + 2], start_y_list[2], c_cell_x_length, c_cell_y_length);
						if (m_interrogating.ReportType != Interrogating.ReportTypes.monthly_report_whole)
						{
							//月報（開始～終了）以外の場合
							DateTime dt = new DateTime(work_day.Date.Year, work_day.Date.Month, day + 1);
							if (Holiday.IsHoliday(m_db_conf, dt))
							{
								e.Graphics.FillRectangle(Brushes.Orange, rect);
							}
						}
						PrintMethods.DrawString(
							e.Graphics, (day + 1).ToString(), font, rect,
							PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
					}

					// The sum caption always sits at edge 33, right after day 31, so shorter
					// months leave blank day cells in front of it.
					PrintMethods.DrawString(
						e.Graphics, c_sum_label, font,
						new RectangleF(start_x_list[start_x_list.Length - 2], start_y_list[2], c_cell_x_length, c_cell_y_length),
						PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

					// Header grid lines surround only the caption row: horizontal lines at edges 2
					// and 3 and a vertical line at every column edge.
					for (int i = 2; i < start_y_list.Length; i++)
					{
						e.Graphics.DrawLine(pen,
							new PointF(start_x_list[0], start_y_list[i]),
							new PointF(start_x_list[start_x_list.Length - 1], start_y_list[i]));
					}
					for (int i = 0; i < start_x_list.Length; i++)
					{
						e.Graphics.DrawLine(pen,
							new PointF(start_x_list[i], start_y_list[2]),
							new PointF(start_x_list[i], start_y_list[start_y_list.Length - 1]));
					}
				}	//if

				// start_index holds the row where this page resumes. The first row on a page is
				// always drawn, even if it is too tall, so a single oversized row cannot loop
				// forever across blank pages. A table that starts below another table on the page
				// (its header lower than the page's first table) sends even its first row on.
				int start_index = m_cur_seq_index;
				// The loop starts from m_cur_seq_index as left by the previous page, so rows
				// printed earlier are skipped.
				for (; m_cur_seq_index < conv_data.Keys.Count; m_cur_seq_index++)
				{
					//現在位置のRectを設定
					RectangleF rect = new RectangleF(start_x_list[1], m_start_y, c_cell_x_length * 5f, c_cell_y_length);
					// The name cell is five cells wide, and the rectangle GetTextRect returns for
					// the key text gives the row's height, used for every cell of the row and for
					// the fit test.
					rect = PrintMethods.GetTextRect(e.Graphics, font, rect, conv_data.Keys[m_cur_seq_index]);

					if (start_index != m_cur_seq_index || start_y_list[0] > e.MarginBounds.Y + 29)
					{
						//次ページに送る場合
						if ((int)rect.Bottom > e.MarginBounds.Bottom)
						{
							e.HasMorePages = true;
							m_start_y = 0;
							++m_current_page_number;
							break;
						}
					}

					//項目毎に印刷画像を描画する
					if (!m_is_calc_for_print)
					{
						// The row number is the one-based position in the whole table, so
						// numbering continues across pages.
						rect = new RectangleF(start_x_list[0], m_start_y, c_cell_x_length, rect.Height);
						PrintMethods.DrawString(e.Graphics, (m_cur_seq_index + 1).ToString(), font,
							rect, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

						rect = new RectangleF(start_x_list[1], m_start_y, c_cell_x_length * 5f, rect.Height);
						PrintMethods.DrawStringInBounds(e.Graphics, conv_data.Keys[m_cur_seq_index], font, Brushes.Black,
							rect, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
					}
					// Each row carries 31 day values, but only the first days of them are drawn,
					// value x in the cell at edge x + 2.
					float[] values = conv_data.Values[m_cur_seq_index];
					for (int x = 0; x < days && x < values.Length; x++)
					{
						// CreateDisplayData builds start-to-end row keys as name, space,
						// four-digit year, 年, two-digit month and 月, which c_match_word matches,
						// so each row's own holidays are shaded. lastday limits shading to that
						// month: for month 02 of a leap year it is 29, so cells 30 and 31 are
						// never shaded.
						if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
						{
							//月報（開始～終了）印刷
							Match m = Regex.Match(conv_data.Keys[m_cur_seq_index], c_match_word);
							if (m.Success)
							{
								int year = Convert.ToInt32(m.Groups[1].Value);
								int month = Convert.ToInt32(m.Groups[2].Value);
								int lastday = DateTime.DaysInMonth(year, month);
								if (x < lastday)
								{
									// The date is rebuilt as a year/month/day string and parsed
									// with Convert.ToDateTime, which uses the current culture's
									// date parsing rules.
									DateTime dt = Convert.ToDateTime(String.Format(c_datetime_format, year, month, x + 1));
									if (Holiday.IsHoliday(m_db_conf, dt))
									{
										rect = new RectangleF(start_x_list[x + 2], m_start_y, c_cell_x_length, rect.Height);
										if (!m_is_calc_for_print)
										{
											e.Graphics.FillRectangle(Brushes.PeachPuff, rect);
										}
									}
								}
							}
						}

						// Values that are zero or negative leave the cell blank and are not added
						// to the column total, while the row sum below adds every entry.
						if (0 < values[x])
						{
							text = PrintMethods.GetFNumText(values[x]);
							rect = new RectangleF(start_x_list[x + 2], m_start_y, c_cell_x_length, rect.Height);
							if (!m_is_calc_for_print)
							{
								PrintMethods.DrawStringInBounds(e.Graphics, text, font, Brushes.Black,
									rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
							}

							//列合計を足しこみ
							m_x_sum_list[x] += values[x];
						}
					}

					//行合計を算出
					float sum = values.Sum();
					//列合計に加算
					m_x_sum_list[m_x_sum_list.Length - 1] += sum;
					text = PrintMethods.GetFNumText(sum);
					rect = new RectangleF(start_x_list[start_x_list.Length - 2], m_start_y, c_cell_x_length, rect.Height);
					if (!m_is_calc_for_print)
					{
						PrintMethods.DrawStringInBounds(e.Graphics, text, font, Brushes.Black,
							rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);

						// Each row gets its own top, bottom and vertical lines, so rows of
						// different heights line up with the header grid.
						e.Graphics.DrawLine(pen,
							new PointF(start_x_list[0], m_start_y),
							new PointF(start_x_list[start_x_list.Length - 1], m_start_y));
						e.Graphics.DrawLine(pen,
							new PointF(start_x_list[0], m_start_y + rect.Height),
							new PointF(start_x_list[start_x_list.Length - 1], m_start_y + rect.Height));
						for (int x = 0; x < start_x_list.Length; x++)
						{
							e.Graphics.DrawLine(pen, new PointF(start_x_list[x], m_start_y), new PointF(start_x_list[x], m_start_y + rect.Height));
						}
					}

					// The position advances by the measured row height, for example 12 for a
					// one-line key or 24 if GetTextRect returns a two-line height.
					m_start_y += rect.Height;
				}	//for (; m_cur_seq_index < conv_data.Keys.Count; m_cur_seq_index++)

				// The totals row is drawn only once the last row is placed. Then the sums and row
				// index are reset so the next table starts from zero. A totals row that does not fit
				// below the rows of this page goes to the next page under the header.
				if (m_cur_seq_index >= conv_data.Keys.Count && start_index != m_cur_seq_index
					&& (int)(m_start_y + c_cell_y_length) > e.MarginBounds.Bottom)
				{
					// m_cur_seq_index stays equal to the row count, so on the next call the row
					// loop is skipped and, because start_index then equals m_cur_seq_index, the
					// else branch draws only the totals row under the new header.
					e.HasMorePages = true;
					m_start_y = 0;
					++m_current_page_number;
				}
				else if (m_cur_seq_index >= conv_data.Keys.Count)
				{
					//列の合計
					if (!m_is_calc_for_print)
					{
						// Every drawn day gets a totals cell, even a day whose data cells were all
						// left blank, followed by the grand total in the sum column.
						RectangleF rect = new RectangleF(start_x_list[1], m_start_y, c_cell_x_length * 5f, c_cell_y_length);
						PrintMethods.DrawString(e.Graphics, c_sum_label, font,
							rect, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
						for (int x = 0; x < days && x < m_x_sum_list.Length; x++)
						{
							text = PrintMethods.GetFNumText(m_x_sum_list[x]);
							rect = new RectangleF(start_x_list[x + 2], m_start_y, c_cell_x_length, c_cell_y_length);
							PrintMethods.DrawStringInBounds(e.Graphics, text, font, Brushes.Black,
								rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
						}
						text = PrintMethods.GetFNumText(m_x_sum_list[m_x_sum_list.Length - 1]);
						rect = new RectangleF(start_x_list[start_x_list.Length - 2], m_start_y, c_cell_x_length, c_cell_y_length);
						PrintMethods.DrawStringInBounds(e.Graphics, text, font, Brushes.Black,
							rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
						
						e.Graphics.DrawLine(pen,
							new PointF(start_x_list[0], m_start_y),
							new PointF(start_x_list[start_x_list.Length - 1], m_start_y));
						e.Graphics.DrawLine(pen,
							new PointF(start_x_list[0], m_start_y + c_cell_y_length),
							new PointF(start_x_list[start_x_list.Length - 1], m_start_y + c_cell_y_length));
						for (int x = 0; x < start_x_list.Length; x++)
						{
							e.Graphics.DrawLine(pen, new PointF(start_x_list[x], m_start_y), new PointF(start_x_list[x], m_start_y + c_cell_y_length));
						}
					}
					// Sums and row index are cleared for the next table; this also runs in the
					// calculation pass, so totals never carry from one table into the next.
					m_x_sum_list = Enumerable.Repeat<float>(0, 32).ToArray();
					m_cur_seq_index = 0;
				}
				pen.Dispose();
			}	//using (Font font = new Font(c_font_name, 8f))
		}
		/// <summary>
		/// 印刷前初期化
		/// </summary>
		public override void InitForPrint()
		{
			//初期化
			m_current_page_number = 1;
			// Resets the print cursor to page 1, the first table, the first row, zero sums and the
			// top of the page; the built tables are kept because m_is_created is left unchanged.
			m_cur_seq_index = 0;
			m_x_sum_list = Enumerable.Repeat<float>(0, 32).ToArray();
			m_start_y = 0;
			m_current_conv_list_index = 0;
		}
		/// <summary>
		/// 印刷演算処理
		/// </summary>
		/// <param name="e">PrintPageEventArgs</param>
		/// <param name="from_page">演算開始位置</param>
		public override void CalcToPrintPage(PrintPageEventArgs e, int from_page)
		{
			//計算用フラグをセット
			m_is_calc_for_print = true;
			// Pages before from_page are laid out without drawing, so the table and row cursors
			// and the totals reach that page's state. Each DrawPrintImage call raises the page
			// counter, at a break or when all tables are done, so the loop ends. HasMorePages is
			// cleared after each pass.
			while(m_current_page_number < from_page)
			{
				//印刷画像を描く
				DrawPrintImage(e);
				//次ページを印刷する？ --> NO
				e.HasMorePages = false;
			}
			//計算用フラグを解除
			m_is_calc_for_print = false;
		}
		/// <summary>
		/// レポートタイトルを取得する
		/// </summary>
		/// <param name="type">タイトル種別</param>
		private string GetReportTitle(Interrogating.ReportTypes type)
		{
			string title = "";

			switch (type)
			{
				case Interrogating.ReportTypes.monthly_report:
					//作業者別\u3000月報
					title = "作業者別\u3000月報";
					break;
				case Interrogating.ReportTypes.monthly_report_details:
					//作業者別\u3000件名別\u3000詳細
					title = "作業者別\u3000件名別\u3000詳細";
					break;
				case Interrogating.ReportTypes.monthly_report_subject:
					//件名別\u3000一ヶ月
					title = "件名別\u3000一ヶ月";
					break;
				case Interrogating.ReportTypes.monthly_report_whole:
					//件名別\u3000(開始～終了)
					title = "件名別\u3000(開始～終了)";
					break;
				// Report types not listed here get an empty title.
				default:
					break;
			}

			return title;
		}
		/// <summary>
		/// 表示用データを生成する
		/// </summary>
		private void CreateDisplayData()
		{
			// Tables are built once per instance, and every later print, sheet or image output
			// reuses m_conv_data_list.
			if (m_is_created)
			{
				return;
			}
			m_is_created = true;

			// Member monthly report: one table with a row per subject, sorted by subject, each
			// cell holding the sum of a work's WorkTimes entries for that subject and day.
			if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report)
			{
				//作業者別\u3000月報：件名毎に日別の作業時間を集計
				m_conv_data_list = new List<ConvertData>();
				List<string> subjects = new List<string>();
				List<float[]> values_list = new List<float[]>();
				for (int i = 0; i < m_dly_rep_list.Count; i++)
				{
					DailyReport dly_rep = m_dly_rep_list[i];
					for (int w = 0; w < dly_rep.Works.Count; w++)
					{
						WorkRecord work = dly_rep.Works[w];
						// subjects and values_list stay parallel and sorted. A negative
						// BinarySearch result is the complement of the insertion point, so both
						// insert at ~index; with subjects A and C, searching B returns ~1 and B
						// goes in at 1.
						int index = subjects.BinarySearch(work.Subject);
						float[] values;
						if (index < 0)
						{
							values = Enumerable.Repeat<float>(0, 31).ToArray();
							subjects.Insert(~index, work.Subject);
							values_list.Insert(~index, values);
						}
						else
						{
							values = values_list[index];
						}
						// Day d goes to slot d - 1; two works with subject A on the 3rd totalling
						// 2.5 and 1.0 leave 3.5 in slot 2.
						values[dly_rep.Date.Day - 1] += work.WorkTimes.Sum();
					}
				}
				// This table has an empty title and no sort keys, so the member-row helpers are
				// never applied to it.
				m_conv_data_list.Add(new ConvertData("", subjects, values_list, null));
			}
			else if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
			{
				//作業者別\u3000件名別\u3000詳細：作業項目毎に日別の作業時間を集計
				m_conv_data_list = new List<ConvertData>();
				List<string> subjects = new List<string>();
				ConvertData conv_data = null;
				// A wildcard search merges every matched subject into one table whose title lists
				// them; otherwise each subject gets its own table.
				bool is_wildcard = (m_interrogating.SearchType == Interrogating.SearchTypes.wildcard);
				for (int i = 0; i < m_dly_rep_list.Count; i++)
				{
					DailyReport dly_rep = m_dly_rep_list[i];
					for (int w = 0; w < dly_rep.Works.Count; w++)
					{
						WorkRecord work = dly_rep.Works[w];
						int day = dly_rep.Date.Day;
						int index = subjects.BinarySearch(work.Subject);
						if (is_wildcard)
						{
							//全件名を１つの表にまとめる
							if (index < 0)
							{
								subjects.Insert(~index, work.Subject);
							}
							// The first work creates the only table, and later works, whatever
							// their subject, add into it.
							if (m_conv_data_list.Count == 0)
							{
								conv_data = CreateDetailConvertData(work, day);
								m_conv_data_list.Add(conv_data);
							}
							else
							{
								AddDetailTimes(conv_data, work, day);
							}
						}
						else
						{
							//件名毎に表を作成する
							if (index < 0)
							{
								// subjects and m_conv_data_list are inserted at the same ~index,
								// so subject i always names table i and a later hit on index
								// reaches the right table.
								conv_data = CreateDetailConvertData(work, day);
								subjects.Insert(~index, work.Subject);
								m_conv_data_list.Insert(~index, conv_data);
							}
							else
							{
								conv_data = m_conv_data_list[index];
								AddDetailTimes(conv_data, work, day);
							}
						}
					}
				}
				// conv_data is still null only when no work exists at all, in which case there is
				// no table to title.
				if (is_wildcard && conv_data != null)
				{
					SetJoinedTitle(conv_data, subjects);
				}
			}
			else if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_subject ||
				m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
			{
				//件名別：作業者（月報（開始～終了）は作業者＋年月）毎に日別の作業時間を集計
				bool is_whole = (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole);
				bool is_wildcard = (m_interrogating.SearchType == Interrogating.SearchTypes.wildcard);
				m_conv_data_list = new List<ConvertData>();
				List<string> subjects = new List<string>();
				ConvertData conv_data = null;
				for (int i = 0; i < m_dly_rep_list.Count; i++)
				{
					DailyReport dly_rep = m_dly_rep_list[i];
					// The member is looked up by the report's own member ID, and its Name becomes
					// the row label.
					MemberConf mem_conf = m_mem_conf_list.Find(dly_rep.MemberId);
					for (int w = 0; w < dly_rep.Works.Count; w++)
					{
						WorkRecord work = dly_rep.Works[w];
						string sort_key;
						string key;
						if (is_whole)
						{
							// Sort key example: member 12 in month 4 gives 00012, the four-digit
							// year, then 04, so rows order by member and then by month; ordering
							// is numeric while IDs have at most five digits.
							sort_key = string.Format("{0:D5}{1:D4}{2:D2}", dly_rep.MemberId, dly_rep.Date.Year, dly_rep.Date.Month);
							// The label ends in the year and a two-digit month, the form
							// c_match_word expects when holidays are shaded per row in the
							// start-to-end output.
							key = string.Format("{0} {1}年{2:D2}月", mem_conf.Name, dly_rep.Date.Year, dly_rep.Date.Month);
						}
						else
						{
							// Without a month part, all of a member's reports in the list fall
							// into one row.
							sort_key = string.Format("{0:D5}", dly_rep.MemberId);
							key = mem_conf.Name;
						}
						int day = dly_rep.Date.Day;
						float work_time = work.WorkTimes.Sum();
						int index = subjects.BinarySearch(work.Subject);
						if (is_wildcard)
						{
							//全件名を１つの表にまとめる
							if (index < 0)
							{
								subjects.Insert(~index, work.Subject);
							}
							if (m_conv_data_list.Count == 0)
							{
								// In wildcard mode members from every subject share one table, so
								// a member's hours on different subjects add into the same row.
								conv_data = CreateMemberConvertData(work.Subject, sort_key, key, day, work_time);
								m_conv_data_list.Add(conv_data);
							}
							else
							{
								AddMemberTime(conv_data, sort_key, key, day, work_time);
							}
						}
						else
						{
							//件名毎に表を作成する
							if (index < 0)
							{
								// The same parallel insertion as in the detail branch keeps table
								// i matched to subject i.
								conv_data = CreateMemberConvertData(work.Subject, sort_key, key, day, work_time);
								subjects.Insert(~index, work.Subject);
								m_conv_data_list.Insert(~index, conv_data);
							}
							else
							{
								conv_data = m_conv_data_list[index];
								AddMemberTime(conv_data, sort_key, key, day, work_time);
							}
						}
					}
				}
				if (is_wildcard && conv_data != null)
				{
					SetJoinedTitle(conv_data, subjects);
				}
			}
		}
		/// <summary>
		/// 作業項目毎の変換データを生成する
		/// </summary>
		/// <param name="work">作業レコード</param>
		/// <param name="day">日</param>
		private ConvertData CreateDetailConvertData(WorkRecord work, int day)
		{
			// The eight header names become the row keys, row col taking WorkTimes[col] for the
			// given day, so WorkTimes must have at least eight entries and day must be 1 to 31.
			// The keys are copied into a new list, so tables never share one.
			ConvertData conv_data = new ConvertData(work.Subject, new List<string>(m_monthly_detail_columns_headers), new List<float[]>(), null);
			for (int col = 0; col < 8; col++)
			{
				float[] values = Enumerable.Repeat<float>(0, 31).ToArray();
				values[day - 1] = work.WorkTimes[col];
				conv_data.Values.Add(values);
			}
			return conv_data;
		}
		/// <summary>
		/// 作業項目毎の作業時間を加算する
		/// </summary>
		/// <param name="conv_data">変換データ</param>
		/// <param name="work">作業レコード</param>
		/// <param name="day">日</param>
		private static void AddDetailTimes(ConvertData conv_data, WorkRecord work, int day)
		{
			for (int col = 0; col < 8; col++)
			{
				// Entry col of WorkTimes is added to row col at slot day - 1, summing works of the
				// same table on the same day.
				conv_data.Values[col][day - 1] += work.WorkTimes[col];
			}
		}
		/// <summary>
		/// 作業者行を持つ変換データを生成する
		/// </summary>
		/// <param name="subject">件名</param>
		/// <param name="sort_key">ソートキー</param>
		/// <param name="key">行名</param>
		/// <param name="day">日</param>
		/// <param name="work_time">作業時間</param>
		private static ConvertData CreateMemberConvertData(string subject, string sort_key, string key, int day, float work_time)
		{
			// A new member table starts with one row; Keys, SortKeys and Values stay index-aligned
			// from here on.
			List<string> keys = new List<string>();
			keys.Add(key);
			List<string> sort_keys = new List<string>();
			sort_keys.Add(sort_key);
			float[] values = Enumerable.Repeat<float>(0, 31).ToArray();
			values[day - 1] = work_time;
			List<float[]> values_list = new List<float[]>();
			values_list.Add(values);
			return new ConvertData(subject, keys, values_list, sort_keys);
		}
		/// <summary>
		/// 作業者行に作業時間を加算する
		/// </summary>
		/// <param name="conv_data">変換データ</param>
		/// <param name="sort_key">ソートキー</param>
		/// <param name="key">行名</param>
		/// <param name="day">日</param>
		/// <param name="work_time">作業時間</param>
		private static void AddMemberTime(ConvertData conv_data, string sort_key, string key, int day, float work_time)
		{
			// Rows are found by sort key rather than label, so two members with the same name
			// still get separate rows; new rows go in at the complement index in all three lists
			// to keep them sorted and aligned.
			int index = conv_data.SortKeys.BinarySearch(sort_key);
			if (index < 0)
			{
				conv_data.SortKeys.Insert(~index, sort_key);
				conv_data.Keys.Insert(~index, key);
				float[] values = Enumerable.Repeat<float>(0, 31).ToArray();
				values[day - 1] = work_time;
				conv_data.Values.Insert(~index, values);
			}
			else
			{
				conv_data.Values[index][day - 1] += work_time;
			}
		}
		/// <summary>
		/// 件名を連結してタイトルに設定する
		/// </summary>
		/// <param name="conv_data">変換データ</param>
		/// <param name="subjects">件名配列</param>
		private static void SetJoinedTitle(ConvertData conv_data, List<string> subjects)
		{
			// Subjects A and B give A , B , before trimming and A , B after; TrimEnd removes every
			// trailing comma and space, including any at the end of the last subject itself.
			conv_data.Title = "";
			for (int i = 0; i < subjects.Count; i++)
			{
				conv_data.Title = conv_data.Title + subjects[i] + " , ";
			}
			conv_data.Title = conv_data.Title.TrimEnd(',', ' ');
		}
		/// <summary>
		/// 日報印刷画像を描く
		/// </summary>
		/// <param name="e">PrintPageEventArgs</param>
		public override void DrawPrintImage(PrintPageEventArgs e)
		{
			//タイトル
			string title = GetReportTitle(m_interrogating.ReportType);

			//元データ生成
			CreateDisplayData();

			//開始Y座標を設定
			m_start_y = e.MarginBounds.Y + 29;
			// Tables are drawn one after another on a page, starting with the table index left by
			// the previous call, below the 29-unit title band that m_start_y has just skipped.
			while (m_current_conv_list_index < m_conv_data_list.Count)
			{
				// Tables start 30 units left of the left margin, the same offset as the title
				// band.
				DrawMonthlyReport(e, e.MarginBounds.X - 30, m_conv_data_list[m_current_conv_list_index]);
				// A break means the current table continues on the next page, so the table index
				// is not advanced.
				if (e.HasMorePages)
				{
					//次ページを印刷する場合
					break;
				}
				// A finished table leaves m_start_y at the top of its 12-unit totals row, so
				// adding 29 leaves 17 units below that row before the next table's header.
				m_start_y += 29;
				++m_current_conv_list_index;
			}

			// Once every table is done the page counter is raised here; at a break
			// DrawMonthlyReport has already raised it.
			if (m_current_conv_list_index >= m_conv_data_list.Count)
			{
				//ページ番号
				++m_current_page_number;
			}

			// The title is drawn on every call, including calculation passes, in a band 29 units
			// high at the top margin.
			using (Font font = new Font(c_font_name, 14f, FontStyle.Bold))
			{
				RectangleF rect = new RectangleF(e.MarginBounds.X - 30, e.MarginBounds.Y,
					c_width, 29);
				PrintMethods.DrawString(e.Graphics, title, font, rect, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
			}	//using (Font font = new Font("ＭＳ Ｐゴシック", 14.0f, FontStyle.Bold))
		}
		/// <summary>
		/// Excel出力
		/// </summary>
		/// <param name="file_path">ディレクトリ＋ファイル名</param>
		public override void ExportExcel(string file_path)
		{
			CreateDisplayData();

			using (MngrExcel mngr_xls = new MngrExcel())
			{
				try
				{
					//ファイルが存在する場合削除する
					if (System.IO.File.Exists(@file_path))
					{
						// An existing file is deleted first so SaveAs writes a new file.
						System.IO.File.Delete(@file_path);
					}

					string str_version = mngr_xls.Version;

					mngr_xls.DisplayAlerts = false;

					for (int i = 0; i < m_conv_data_list.Count; i++)
					{
						ConvertData conv_data = m_conv_data_list[i];
						// Each table goes to its own worksheet, numbered from 1 in table order.
						mngr_xls.SetCurrentWorkSheetNumber(i + 1);
						ExportExcelSheet(mngr_xls, conv_data);
					}
					
					mngr_xls.SaveAs(@file_path);
				}
				catch (Exception)
				{
					// Any failure while deleting, writing or saving is reported with a message box
					// and not rethrown, and Close and Quit run in every case.
					MessageBox.Show("Excelの出力に失敗しました。");
				}
				finally
				{
					mngr_xls.Close();
					mngr_xls.Quit();
				}
			}	//using (MngrExcel mngr_xls = new MngrExcel())
		}
		/// <summary>
		/// エクセルシート出力
		/// </summary>
		/// <param name="xls">出力するMngrExcel</param>
		/// <param name="conv_data">日報表示型</param>
		private void ExportExcelSheet(MngrExcel xls, ConvertData conv_data)
		{
			//シートフォントを設定
			xls.SetAllFont(c_font_name, 8f);

			//タイトル
			string title = GetReportTitle(m_interrogating.ReportType);
			// Cell A1 holds the report title, and its measured width becomes the unit for turning
			// print widths into column widths.
			xls.SetFont("A1", c_font_name, 11f, true, false);
			xls.SetValue("A1", title);
			double width = xls.GetWidth("A1");

			double page_width_rate = 0.72;
			// Example: if A1 measures 48, one_unit is about 5.69, the number column gets 27 × 0.72
			// / 5.69, about 3.41, and the name column five times that, about 17.1.
			double one_unit = width / 8.43;	//標準フォントサイズにおける列番号0-列番号1の１単位幅の使う単位
			
			//列番号0幅設定
			double cell_width = c_cell_x_length * page_width_rate / one_unit;
			xls.SetCellWidth("A2", cell_width);

			//列番号1幅設定
			cell_width = c_cell_x_length * 5 * page_width_rate / one_unit;
			xls.SetCellWidth("B2", cell_width);

			DailyReport work_day;
			// Member reports put the period in B2, group, member and title in B3 and captions in
			// row 4; subject reports put the period or range in B3, the table title in L3 and
			// captions in row 4.
			if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report ||
				m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
			{
				//印刷情報取得
				work_day = m_dly_rep_list[0];
				string str = string.Format(c_monthly_label, m_company_name,
					work_day.Date.Year, work_day.Date.Month);
				xls.SetFont("B2", c_font_name, 9f);
				xls.SetValue("B2", str);

				// Same sorted-list group lookup as in the print layout, with the probe record's
				// name kept when no group matches.
				MemberConf mem_conf = m_mem_conf_list.Find(m_interrogating.MemberId);
				GroupRecord group_rec = new GroupRecord(mem_conf.GroupIndex, "");
				int index = m_group_record_list.BinarySearch(group_rec);
				if (0 <= index)
				{
					group_rec = m_group_record_list[index];
				}

				str = string.Format("{0}\u3000{1}\u3000{2}",
					group_rec.Name, mem_conf.Name, conv_data.Title);
				//タイトルを描画
				xls.SetFont("B3", c_font_name, 9f);
				xls.SetValue("B3", str);
				xls.SetValue("A4", c_number_label);

				if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report)
				{
					//月報の場合
					xls.SetValue("B4", c_work_title_label);
				}
				else if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
				{
					//作業者別\u3000件名別\u3000詳細の場合
					xls.SetValue("B4", c_work_title_label2);
				}
				else
				{
					//月報から月報
					xls.SetValue("B4", c_job_description_label);
				}
			}
			else
			{
				work_day = m_dly_rep_list[0];
				string str = "";
				if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
				{
					//月報（開始～終了）の印刷画像
					str = string.Format(c_monthly_whole_label, m_company_name,
					m_interrogating.StartDate.Year, m_interrogating.StartDate.Month,
					m_interrogating.EndDate.Year, m_interrogating.EndDate.Month);
				}
				else
				{
					//月報or作業者別\u3000件名別\u3000詳細の印刷画像
					str = string.Format(c_monthly_label, m_company_name,
					work_day.Date.Year, work_day.Date.Month);
				}
				
				xls.SetFont("B3", c_font_name, 9f);
				xls.SetValue("B3", str);
				xls.SetFont("L3", c_font_name, 9f);
				xls.SetValue("L3", conv_data.Title);

				xls.SetValue("A4", c_number_label);
				xls.SetValue("B4", c_worker_label);
			}

			// The day count follows the first daily report's month, or is fixed at 31 for the
			// start-to-end report.
			int days = DateTime.DaysInMonth(work_day.Date.Year, work_day.Date.Month);	//最初の作業日現在のを日数を取得
			if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
			{
				//月報（開始～終了）の印刷画像
				days = 31;
			}

			for (int x = 0; x < days; x++)
			{
				if (m_interrogating.ReportType != Interrogating.ReportTypes.monthly_report_whole)
				{
					//月報（開始～終了）以外
					DateTime dt = new DateTime(work_day.Date.Year, work_day.Date.Month, x + 1);
					if (Holiday.IsHoliday(m_db_conf, dt))
					{
						// Column index x + 2 keeps the number and name columns in front of day 1,
						// as in the print layout, and AH is the column after day 31, used for
						// sums.
						xls.SetCellColor(MngrExcel.ConvertCellIndexStr(x + 2, 3), Color.Orange);
					}
				}
				xls.SetValue(MngrExcel.ConvertCellIndexStr(x + 2, 3), (x + 1).ToString());
			}
			xls.SetValue("AH4", c_sum_label);
			xls.SetAlignment("A4:AH4", MngrExcel.XlHAlign.xlHAlignCenter, MngrExcel.XlVAlign.xlVAlignCenter);

			xls.DrawLine("A4:AH4");

			#region エクセルシート出力
			// Column totals for this sheet only, laid out like m_x_sum_list: 31 day entries and
			// the grand total last.
			float[] x_sum_row = Enumerable.Repeat<float>(0, 32).ToArray();
			// Length in characters of the longest number written, used at the end to size the day
			// columns.
			int max_cell_width = 0;
			int y = 0;
			for(; y < conv_data.Keys.Count; y++)
			{
				//テーブル項目作成
				//列番号0：NO
				xls.SetValue(MngrExcel.ConvertCellIndexStr(0, y + 4), (y + 1).ToString());
				xls.SetAlignment(MngrExcel.ConvertCellIndexStr(0, y + 4), MngrExcel.XlHAlign.xlHAlignCenter, MngrExcel.XlVAlign.xlVAlignCenter);
				//NO+1：入力データ
				xls.SetValue(MngrExcel.ConvertCellIndexStr(1, y + 4), conv_data.Keys[y]);

				//1-31:入力データ
				float[] values = conv_data.Values[y];
				
				// Unlike the print path this loop runs over all 31 values, not only the month's
				// days.
				for (int x = 0; x < values.Length; x++)
				{
					if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
					{
						//月報（開始～終了）印刷
						Match m = Regex.Match(conv_data.Keys[y], c_match_word);
						if (m.Success)
						{
							int year = Convert.ToInt32(m.Groups[1].Value);
							int month = Convert.ToInt32(m.Groups[2].Value);
							int lastday = DateTime.DaysInMonth(year, month);
							if (x < lastday)
							{
								DateTime dt = Convert.ToDateTime(String.Format(c_datetime_format, year, month, x + 1));
								if (Holiday.IsHoliday(m_db_conf, dt))
								{
									xls.SetCellColor(MngrExcel.ConvertCellIndexStr(x + 2, y + 4), Color.PeachPuff);
								}
							}
						}
					}
					
					// Only positive values are written, and each may widen max_cell_width if its
					// text is longer.
					if (0 < values[x])
					{
						string str = PrintMethods.GetFNumText(values[x]);
						xls.SetValue(MngrExcel.ConvertCellIndexStr(x + 2, y + 4), str);

						if (max_cell_width < str.Length)
						{
							max_cell_width = str.Length;
						}

						x_sum_row[x] += values[x];
					}
				}
				float sum = values.Sum();
				x_sum_row[x_sum_row.Length - 1] += sum;
				string sum_str = PrintMethods.GetFNumText(sum);
				// The row sum goes to column index 33, the AH column labelled with the sum
				// caption.
				xls.SetValue(MngrExcel.ConvertCellIndexStr(33, y + 4), sum_str);

				if (max_cell_width < sum_str.Length)
				{
					max_cell_width = sum_str.Length;
				}

				string p1 = MngrExcel.ConvertCellIndexStr(0, y + 4);
				string p2 = MngrExcel.ConvertCellIndexStr(33, y + 4);
				// Lines are applied to the row's range from the number column to the sum column.
				xls.DrawLine(p1 + ":" + p2);
			}

			// After the loop y equals the row count, so the totals row sits directly below the
			// last data row.
			xls.SetValue(MngrExcel.ConvertCellIndexStr(1, y + 4), c_sum_label);
			for (int x = 0; x < days && x < x_sum_row.Length; x++)
			{
				string str = PrintMethods.GetFNumText(x_sum_row[x]);
				xls.SetValue(MngrExcel.ConvertCellIndexStr(x + 2, y + 4), str);

				if (max_cell_width < str.Length)
				{
					max_cell_width = str.Length;
				}
			}
			string str_sum = PrintMethods.GetFNumText(x_sum_row[x_sum_row.Length - 1]);
			xls.SetValue(MngrExcel.ConvertCellIndexStr(33, y + 4), str_sum);

			if (max_cell_width < str_sum.Length)
			{
				max_cell_width = str_sum.Length;
			}

			// Day columns get 0.875 per character of the longest number when it exceeds 3
			// characters, for example 3.5 for 4 characters; otherwise they match the number column
			// width.
			cell_width = c_cell_x_length * page_width_rate / one_unit;
			xls.SetCellWidth("C1:AH1", (max_cell_width > 3) ? (max_cell_width * 0.875) : cell_width);

			string p_1 = MngrExcel.ConvertCellIndexStr(0, y + 4);
			string p_2 = MngrExcel.ConvertCellIndexStr(33, y + 4);
			xls.DrawLine(p_1 + ":" + p_2);
			#endregion
		}
		/// <summary>
		/// 画像出力
		/// </summary>
		/// <param name="file_path">ディレクトリ＋ファイル名</param>
		/// <param name="image_format">画像フォーマット</param>
		public void ExportImage(string file_path, System.Drawing.Imaging.ImageFormat image_format)
		{
			//元データ生成
			CreateDisplayData();

			// Only the first table is drawn, and with no tables no file is written.
			if (m_conv_data_list.Count <= 0)
			{
				return;
			}

			ConvertData conv_data = m_conv_data_list[0];

			//タイトル
			string title = GetReportTitle(m_interrogating.ReportType);
			RectangleF title_rect = new RectangleF(1, 1, c_width - 1, 29f);

			float[] x_sum_row = Enumerable.Repeat<float>(0, 32).ToArray();

			// The image scales every cell by 1.7, so a cell measures 45.9 by 20.4.
			float cell_x_length = c_cell_x_length * 1.7f;
			float cell_y_length = c_cell_y_length * 1.7f;

			int i;
			#region X位置設定
			// Same column layout as the printed table, starting at 1: edges 1, 46.9, 276.4 and so
			// on up to 1745.2, so the image is 1747.2 wide, rounded up to 1748 pixels.
			float[] start_x_list = new float[35];
			start_x_list[0] = 1;
			start_x_list[1] = start_x_list[0] + cell_x_length;
			start_x_list[2] = start_x_list[1] + (cell_x_length * 5f);
			for (i = 3; i < start_x_list.Length; i++)
			{
				start_x_list[i] = start_x_list[i - 1] + cell_x_length;
			}
			#endregion
			#region Y位置設定
			float[] start_y_list = new float[4];
			// The header starts one unit below the 29-unit title band, with edges 30, 50.4, 70.8
			// and 91.2, the last being where data rows start.
			start_y_list[0] = title_rect.Height + 1f;
			for (i = 1; i < start_y_list.Length; i++)
			{
				start_y_list[i] = start_y_list[i - 1] + cell_y_length;
			}
			float y = start_y_list[start_y_list.Length - 1];
			#endregion
			float width = start_x_list[start_x_list.Length - 1] + 2;

			#region 画像の高さを算出
			// The bitmap size must be known before drawing, so a first pass measures each row's
			// height on a throwaway bitmap; then one totals row and 2 units of margin are added.
			float height = y;
			using (Bitmap measure_canvas = new Bitmap((int)(Math.Ceiling(width)), (int)(Math.Ceiling(height))))
			using (Graphics measure_designer = Graphics.FromImage(measure_canvas))
			using (Font font = new Font(c_font_name, 8f))
			{
				for (int j = 0; j < conv_data.Keys.Count; j++)
				{
					RectangleF rect = new RectangleF(start_x_list[1], y, cell_x_length * 5f, cell_y_length);
					rect = PrintMethods.GetTextRect(measure_designer, font, rect, conv_data.Keys[j]);
					height += rect.Height;
				}
			}
			height += cell_y_length + 2f;
			#endregion

			using (Bitmap canvas = new Bitmap((int)(Math.Ceiling(width)), (int)(Math.Ceiling(height))))
			using (Graphics designer = Graphics.FromImage(canvas))
			using (Font font = new Font(c_font_name, 8f))
			{
				//背景を白で塗りつぶす
				designer.FillRectangle(Brushes.White, 0f, 0f, width, height);

				Pen pen = new Pen(Color.Black, 1f);
				string text = "";

				//タイトルを描画
				using (Font title_font = new Font(c_font_name, 14.0f, FontStyle.Bold))
				{
					PrintMethods.DrawString(
						designer, title, title_font, title_rect,
						PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
				}	//using (Font font = new Font("ＭＳ Ｐゴシック", 14.0f, FontStyle.Bold))

				// At least one daily report is needed here, as in the print path.
				DailyReport work_day = m_dly_rep_list[0];		//最初の作業日を取得
				if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report ||
					m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
				{
					//月報or作業者別\u3000件名別\u3000詳細の印刷画像
					text = string.Format(c_monthly_label, m_company_name, work_day.Date.Year, work_day.Date.Month);
					PrintMethods.DrawString(
						designer, text, font,
						new RectangleF(start_x_list[1], start_y_list[0], c_width - cell_x_length, cell_y_length),
						PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

					// Same sorted-list group lookup as in the print layout.
					MemberConf mem_conf = m_mem_conf_list.Find(m_interrogating.MemberId);
					GroupRecord group_rec = new GroupRecord(mem_conf.GroupIndex, "");
					int index = m_group_record_list.BinarySearch(group_rec);
					if (0 <= index)
					{
						group_rec = m_group_record_list[index];
					}

					text = string.Format("{0}\u3000{1}\u3000{2}",
						group_rec.Name, mem_conf.Name, conv_data.Title);
					PrintMethods.DrawString(
						designer, text, font,
						new RectangleF(start_x_list[1], start_y_list[1], start_x_list[start_x_list.Length - 2] - start_x_list[1], cell_y_length),
						PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

					PrintMethods.DrawString(
						designer, c_number_label, font,
						new RectangleF(start_x_list[0], start_y_list[2], cell_x_length, cell_y_length),
						PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

					if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report)
					{
						//月報の場合
						text = c_work_title_label;
					}
					else if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_details)
					{
						//作業者別\u3000件名別\u3000詳細
						text = c_work_title_label2;
					}
					else
					{
						//月報から月報
						text = c_job_description_label;
					}
					PrintMethods.DrawString(
						designer, text, font,
						new RectangleF(start_x_list[1], start_y_list[2], start_x_list[2] - start_x_list[1], cell_y_length),
						PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
				}
				else
				{
					if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
					{
						//月報（開始～終了）の印刷画像
						text = string.Format(c_monthly_whole_label, m_company_name,
							m_interrogating.StartDate.Year, m_interrogating.StartDate.Month,
							m_interrogating.EndDate.Year, m_interrogating.EndDate.Month);
					}
					else
					{
						//月報or作業者別\u3000件名別\u3000詳細の印刷画像
						text = string.Format(c_monthly_label, m_company_name,
						work_day.Date.Year, work_day.Date.Month);
					}
					PrintMethods.DrawString(
						designer, text, font,
						new RectangleF(start_x_list[1], start_y_list[1], c_width - cell_x_length, cell_y_length),
						PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

					PrintMethods.DrawStringInBounds(designer, conv_data.Title, font, Brushes.Black,
						new RectangleF(start_x_list[11], start_y_list[1], start_x_list[start_x_list.Length - 2] - start_x_list[11], cell_y_length),
						PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

					PrintMethods.DrawString(
						designer, c_number_label, font,
						new RectangleF(start_x_list[0], start_y_list[2], cell_x_length, cell_y_length),
						PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

					PrintMethods.DrawString(
						designer, c_worker_label, font,
						new RectangleF(start_x_list[1], start_y_list[2], start_x_list[2] - start_x_list[1], cell_y_length),
						PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
				}

				int days = DateTime.DaysInMonth(work_day.Date.Year, work_day.Date.Month);	//最初の作業日現在のを日数を取得
				if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
				{
					//月報（開始～終了）の印刷画像
					days = 31;
				}

				for (int day = 0; day < days; day++)
				{
					RectangleF rect = new RectangleF(start_x_list[day + 2], start_y_list[2], cell_x_length, cell_y_length);
					if (m_interrogating.ReportType != Interrogating.ReportTypes.monthly_report_whole)
					{
						//月報（開始～終了）以外の場合
						DateTime dt = new DateTime(work_day.Date.Year, work_day.Date.Month, day + 1);
						if (Holiday.IsHoliday(m_db_conf, dt))
						{
							designer.FillRectangle(Brushes.Orange, rect);
						}
					}
					PrintMethods.DrawString(
						designer, (day + 1).ToString(), font, rect,
						PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
				}

				PrintMethods.DrawString(
					designer, c_sum_label, font,
					new RectangleF(start_x_list[start_x_list.Length - 2], start_y_list[2], cell_x_length, cell_y_length),
					PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

				for (i = 2; i < start_y_list.Length; i++)
				{
					designer.DrawLine(pen,
						new PointF(start_x_list[0], start_y_list[i]),
						new PointF(start_x_list[start_x_list.Length - 1], start_y_list[i]));
				}
				for (i = 0; i < start_x_list.Length; i++)
				{
					designer.DrawLine(pen,
						new PointF(start_x_list[i], start_y_list[2]),
						new PointF(start_x_list[i], start_y_list[start_y_list.Length - 1]));
				}

				// All rows are drawn in one pass with no page breaks, y advancing by the same
				// measured heights as in the sizing pass, so the totals row ends inside the
				// bitmap.
				int j = 0;
				for (j = 0; j < conv_data.Keys.Count; j++)
				{
					//現在位置のRectを設定
					RectangleF rect = new RectangleF(start_x_list[1], y, cell_x_length * 5f, cell_y_length);
					rect = PrintMethods.GetTextRect(designer, font, rect, conv_data.Keys[j]);

					//項目毎に印刷画像を描画する
					rect = new RectangleF(start_x_list[0], y, cell_x_length, rect.Height);
					PrintMethods.DrawString(designer, (j + 1).ToString(), font, rect, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

					rect = new RectangleF(start_x_list[1], y, cell_x_length * 5f, rect.Height);
					PrintMethods.DrawStringInBounds(designer, conv_data.Keys[j], font, Brushes.Black,
						rect, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
					
					float[] values = conv_data.Values[j];
					for (int k = 0; k < days && k < values.Length; k++)
					{
						// Per-row holiday shading for the start-to-end report, with the year and
						// month read back from the row key as in the print path.
						if (m_interrogating.ReportType == Interrogating.ReportTypes.monthly_report_whole)
						{
							//月報（開始～終了）印刷
							Match m = Regex.Match(conv_data.Keys[j], c_match_word);
							if (m.Success)
							{
								int year = Convert.ToInt32(m.Groups[1].Value);
								int month = Convert.ToInt32(m.Groups[2].Value);
								int lastday = DateTime.DaysInMonth(year, month);
								if (k < lastday)
								{
									DateTime dt = Convert.ToDateTime(String.Format(c_datetime_format, year, month, k + 1));
									if (Holiday.IsHoliday(m_db_conf, dt))
									{
										rect = new RectangleF(start_x_list[k + 2], y, cell_x_length, rect.Height);
										designer.FillRectangle(Brushes.PeachPuff, rect);
									}
								}
							}
						}

						if (0 < values[k])
						{
							text = PrintMethods.GetFNumText(values[k]);
							rect = new RectangleF(start_x_list[k + 2], y, cell_x_length, rect.Height);
							PrintMethods.DrawStringInBounds(designer, text, font, Brushes.Black,
								rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);

							//列合計を足しこみ
							x_sum_row[k] += values[k];
						}
					}
					
					float sum = values.Sum();			//行合計を算出
					x_sum_row[x_sum_row.Length - 1] += sum;	//列合計に加算
					text = PrintMethods.GetFNumText(sum);
					rect = new RectangleF(start_x_list[start_x_list.Length - 2], y, cell_x_length, rect.Height);
					PrintMethods.DrawStringInBounds(designer, text, font, Brushes.Black,
						rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);

					designer.DrawLine(pen,
						new PointF(start_x_list[0], y),
						new PointF(start_x_list[start_x_list.Length - 1], y));
					designer.DrawLine(pen,
						new PointF(start_x_list[0], y + rect.Height),
						new PointF(start_x_list[start_x_list.Length - 1], y + rect.Height));
					for (int k = 0; k < start_x_list.Length; k++)
					{
						designer.DrawLine(pen, new PointF(start_x_list[k], y),
							new PointF(start_x_list[k], y + rect.Height));
					}

					y += rect.Height;
				}	//for (; j < conv_data.Keys.Count; j++)

				//列の合計
				{
					// The totals row always follows the last data row, with a cell for every drawn
					// day and the grand total in the sum column.
					RectangleF rect = new RectangleF(start_x_list[1], y, cell_x_length * 5f, cell_y_length);
					PrintMethods.DrawString(designer, c_sum_label, font, rect, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
					for (int k = 0; k < days && k < x_sum_row.Length; k++)
					{
						text = PrintMethods.GetFNumText(x_sum_row[k]);
						rect = new RectangleF(start_x_list[k + 2], y, cell_x_length, cell_y_length);
						PrintMethods.DrawStringInBounds(designer, text, font, Brushes.Black,
							rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
					}
					text = PrintMethods.GetFNumText(x_sum_row[x_sum_row.Length - 1]);
					rect = new RectangleF(start_x_list[start_x_list.Length - 2], y, cell_x_length, cell_y_length);
					PrintMethods.DrawStringInBounds(designer, text, font, Brushes.Black,
						rect, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);

					designer.DrawLine(pen,
						new PointF(start_x_list[0], y),
						new PointF(start_x_list[start_x_list.Length - 1], y));
					designer.DrawLine(pen,
						new PointF(start_x_list[0], y + cell_y_length),
						new PointF(start_x_list[start_x_list.Length - 1], y + cell_y_length));
					for (int k = 0; k < start_x_list.Length; k++)
					{
						designer.DrawLine(pen, new PointF(start_x_list[k], y), new PointF(start_x_list[k], y + cell_y_length));
					}
				}
				pen.Dispose();
				// The bitmap is saved in the format the caller chose.
				canvas.Save(file_path, image_format);
			}	//using (Bitmap canvas = new Bitmap((int)(Math.Ceiling(width)), (int)(Math.Ceiling(height))))
		}
		/// <summary>
		/// 変換データ
		/// </summary>
		private class ConvertData
		{
			/// <summary>
			/// タイトル
			/// </summary>
			private string m_title;
			/// <summary>
			/// 行名配列
			/// </summary>
			private List<string> m_keys;
			/// <summary>
			/// 日別値配列
			/// </summary>
			private List<float[]> m_values;
			/// <summary>
			/// ソートキー配列
			/// </summary>
			private List<string> m_sort_keys;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="title">タイトル</param>
			/// <param name="keys">行名配列</param>
			/// <param name="values">日別値配列</param>
			/// <param name="sort_keys">ソートキー配列</param>
			public ConvertData(string title, List<string> keys, List<float[]> values, List<string> sort_keys)
			{
				// One table: row i has label Keys[i] and 31 day values Values[i], and SortKeys,
				// when present, is aligned with both. It is null for the subject-row and detail
				// tables and set for member tables.
				m_title = title;
				m_keys = keys;
				m_values = values;
				m_sort_keys = sort_keys;
			}
			/// <summary>
			/// タイトル
			/// </summary>
			public string Title
			{
				get { return m_title; }
				// Title is settable because wildcard tables get their joined subject list only
				// after all rows are built.
				set { m_title = value; }
			}
			/// <summary>
			/// 行名配列
			/// </summary>
			public List<string> Keys
			{
				// The lists themselves are returned, so helpers such as AddMemberTime insert rows
				// into them directly.
				get { return m_keys; }
			}
			/// <summary>
			/// 日別値配列
			/// </summary>
			public List<float[]> Values
			{
				get { return m_values; }
			}
			/// <summary>
			/// ソートキー配列
			/// </summary>
			public List<string> SortKeys
			{
				get { return m_sort_keys; }
			}
		}
	}
}
