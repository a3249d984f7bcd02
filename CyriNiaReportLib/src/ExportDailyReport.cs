/*
 * Renders one member's daily work report as a grid and produces it in three forms: a printed page
 * drawn through the print event, an Excel workbook built through MngrExcel, and a bitmap saved to
 * a file. The grid has a two-line title band, a header row, at least seven work rows and a totals
 * row. The constructor loads display settings once to fix the company name and the twelve column
 * captions, and all three outputs share them. Each output recomputes the same column boundaries,
 * sums each work type down the rows and across each row, and shows only times greater than zero.
 * InitForPrint resets the page counter, and DrawPrintImage advances it after drawing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using System.IO;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;

namespace CyriNiaReportLib
{
	public class ExportDailyReport : ExportBase
	{
        static private readonly float c_width = 399.96f;
        static private readonly float c_height = 600f;
        /// <summary>
        /// Base grid unit. Every column width and row height in the printed layout is a multiple of
        /// this value, and ExportImage scales it by 1.5.
        /// </summary>
        static private readonly float c_cell_length = 18.18f;

        /// <summary>
        /// Number of work-time columns. WorkTimes is read at indices 0 to 7, and m_columns 3 to 10
        /// hold their captions.
        /// </summary>
        static private readonly int c_work_type_count = 8;
        /// <summary>
        /// Title line: {0} is the company name, {1} the member id padded to three digits, and {2}
        /// the member name, which stays empty when the member is not found.
        /// </summary>
        static private readonly string c_label1 = "{0}  社員番号:{1:D3}  {2}";
        /// <summary>
        /// Second title line, filled with the report date's year, month and day.
        /// </summary>
        static private readonly string c_label2 = "作業日報（ {0}年 {1}月 {2}日）";
        static private readonly string c_sum_label = "合計";
        static private readonly string c_font_name = "ＭＳ Ｐゴシック";


		private PostgresConf m_db_conf = null;
		private Interrogating m_interrogating = null;
		private ListMemberConf m_mem_conf_list = null;
		private DailyReport m_dly_rep = null;
		/// <summary>
		/// Twelve column captions: number, subject, memo, eight work-type short names, then total.
		/// The print, Excel and image outputs all use them.
		/// </summary>
		private string[] m_columns;
		/// <summary>
		/// Either the company name from settings or a loading-error text; set by the constructor.
		/// </summary>
		private string m_company_name = "";

        /// <summary>
        /// Keeps references to the inputs and builds the captions. A failure in setting.GetData is
        /// swallowed, and the finally block still fills the captions from whatever state setting is
        /// left in.
        /// </summary>
        public ExportDailyReport(PostgresConf db_conf, Interrogating inquiry, ListMemberConf mem_conf_list, DailyReport dly_rep)
        {
            m_db_conf = db_conf;
            m_interrogating = inquiry;
            m_mem_conf_list = mem_conf_list;
            m_dly_rep = dly_rep;

            DisplaySetting setting = new DisplaySetting();
            try
            {
                setting.GetData(m_db_conf);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Fixed captions sit at 0, 1, 2 and 11. The loops below fill indices 3 upward from
                // the short work names, offset by 3.
                m_columns = new string[12];
                m_columns[0] = "No";
                m_columns[1] = "作業件名";
                m_columns[2] = "メモ";
                m_columns[11] = "合計";
                // A non-null WorkNameArray is taken as a sign that the settings loaded, and then
                // the company name and short names come from them. Otherwise the company slot
                // shows a loading-error text and the default short names are used, so the captions
                // are filled either way.
                if (setting.WorkNameArray != null)
                {
                    m_company_name = setting.CompanyName;
                    for (int i = 0; i < setting.WorkShortNameArray.Length; i++)
                    {
                        m_columns[i + 3] = setting.WorkShortNameArray[i];
                    }
                }
                else
                {
                    m_company_name = "--loading data error--";
                    for (int i = 0; i < DisplaySetting.DefaultWorkShortNameArray.Length; i++)
                    {
                        m_columns[i + 3] = DisplaySetting.DefaultWorkShortNameArray[i];
                    }
                }
            }
        }

        /// <summary>
        /// Called before printing starts, so the page counter that DrawPrintImage advances begins
        /// at 1.
        /// </summary>
        public override void InitForPrint()
        {
            m_current_page_number = 1;
        }

        public override void CalcToPrintPage(System.Drawing.Printing.PrintPageEventArgs e, int from_page)
        {
        }

        /// <summary>
        /// Draws the whole report on one page, starting at the margin's top-left corner. Rows are
        /// not split across pages; the table grows downward with the row count.
        /// </summary>
        public override void DrawPrintImage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Column boundaries in grid units: No is 1.5, subject 9.5, memo 4, then nine columns
            // of 2 each (eight work types and the total). That is 33 units, so with 18.18 the
            // table is 599.94 wide.
            float[] tbl_x = new float[13];
            tbl_x[0] = e.MarginBounds.Left;
            tbl_x[1] = tbl_x[0] + c_cell_length * 1.5f;
            tbl_x[2] = tbl_x[1] + c_cell_length * 10f - c_cell_length * 0.5f;
            tbl_x[3] = tbl_x[2] + c_cell_length * 4f;
            tbl_x[4] = tbl_x[3] + c_cell_length * 2f;
            tbl_x[5] = tbl_x[4] + c_cell_length * 2f;
            tbl_x[6] = tbl_x[5] + c_cell_length * 2f;
            tbl_x[7] = tbl_x[6] + c_cell_length * 2f;
            tbl_x[8] = tbl_x[7] + c_cell_length * 2f;
            tbl_x[9] = tbl_x[8] + c_cell_length * 2f;
            tbl_x[10] = tbl_x[9] + c_cell_length * 2f;
            tbl_x[11] = tbl_x[10] + c_cell_length * 2f;
            tbl_x[12] = tbl_x[11] + c_cell_length * 2f;
            // Row boundaries: a 4-unit title band (72.72) above a 2-unit header row (36.36).
            float[] tbl_y = new float[3];
            tbl_y[0] = e.MarginBounds.Top;
            tbl_y[1] = tbl_y[0] + c_cell_length * 4f;
            tbl_y[2] = tbl_y[1] + c_cell_length * 2f;

            Pen pen = new Pen(Color.Black, 1.5f);
            int i = 0;
            // Horizontal lines at the top of the title, between the title and the header, and
            // under the header.
            for (i = 0; i < tbl_y.Length; i++)
            {
                e.Graphics.DrawLine(pen, new PointF(tbl_x[0], tbl_y[i]), new PointF(tbl_x[12], tbl_y[i]));
            }
            for (i = 0; i < tbl_x.Length; i++)
            {
                // Only the outer edges run through the title band, which leaves it one open strip.
                // Inner column lines span just the header row.
                if (i == 0 || i == (tbl_x.Length - 1))
                {
                    e.Graphics.DrawLine(pen, new PointF(tbl_x[i], tbl_y[0]), new PointF(tbl_x[i], tbl_y[tbl_y.Length - 1]));
                }
                else
                {
                    e.Graphics.DrawLine(pen, new PointF(tbl_x[i], tbl_y[1]), new PointF(tbl_x[i], tbl_y[tbl_y.Length - 1]));
                }
            }

            string str = "";
            // The title band is halved: the top half carries the company and member, the bottom
            // half the date.
            RectangleF layout = new RectangleF(tbl_x[0], tbl_y[0], tbl_x[12] - tbl_x[0], (tbl_y[1] - tbl_y[0]) / 2f);
            // An unknown member id leaves the name empty, but the id is still printed.
            MemberConf mem_conf = m_mem_conf_list.Find(m_dly_rep.MemberId);
            if (mem_conf != null)
            {
                str = mem_conf.Name;
            }
            using (Font font = new Font(c_font_name, 12))
            {
                str = string.Format(c_label1, m_company_name, m_dly_rep.MemberId, str);
                PrintMethods.DrawString(e.Graphics, str, font, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                layout = new RectangleF(tbl_x[0], tbl_y[0] +(tbl_y[1] - tbl_y[0]) / 2f, tbl_x[12] - tbl_x[0], (tbl_y[1] - tbl_y[0]) / 2f);
                str = string.Format(c_label2, m_dly_rep.Date.Year, m_dly_rep.Date.Month, m_dly_rep.Date.Day);
                PrintMethods.DrawString(e.Graphics, str, font, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
            }


            using (Font font = new Font(c_font_name, 10.5f))
            {
                // Captions 0 to 2 use plain DrawString, and the eight work-type captions 3 to 10
                // go through DrawStringInBounds in their 2-unit cells. After the second loop i is
                // 11, so the last call draws the total caption.
                for (i = 0; i < 3; i++)
                {
                    layout = new RectangleF(tbl_x[i], tbl_y[1], tbl_x[i + 1] - tbl_x[i], tbl_y[2] - tbl_y[1]);
                    PrintMethods.DrawString(e.Graphics, m_columns[i], font, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
                }
                for (; i < m_columns.Length - 1; i++)
                {
                    layout = new RectangleF(tbl_x[i], tbl_y[1], tbl_x[i + 1] - tbl_x[i], tbl_y[2] - tbl_y[1]);
                    PrintMethods.DrawStringInBounds(e.Graphics, m_columns[i], font, Brushes.Black, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
                }
                layout = new RectangleF(tbl_x[i], tbl_y[1], tbl_x[i + 1] - tbl_x[i], tbl_y[2] - tbl_y[1]);
                PrintMethods.DrawString(e.Graphics, m_columns[i], font, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);


                float y = tbl_y[2];
                // At least seven rows are drawn, so a short report keeps a fixed-size form. For
                // example, 3 works give 7 rows with 4 of them empty, and 9 works give 9 rows.
                int row_num = m_dly_rep.Works.Count < 7 ? 7 : m_dly_rep.Works.Count;
                // Per-work-type column totals, built up while the rows are drawn and printed in
                // the totals row.
                float[] sum_work_times = Enumerable.Repeat(0f, c_work_type_count).ToArray();
                for (int r = 0; r < row_num; r++)
                {
                    layout = new RectangleF(tbl_x[0], y, tbl_x[1] - tbl_x[0], c_cell_length * 2f);
                    str = string.Format("{0}", r + 1);
                    PrintMethods.DrawString(e.Graphics, str, font, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

                    // Each row draws its own full grid, so empty filler rows still show cells.
                    for (i = 0; i < tbl_x.Length; i++)
                    {
                        e.Graphics.DrawLine(pen, tbl_x[i], y, tbl_x[i], y + c_cell_length * 2f);
                    }
                    e.Graphics.DrawLine(pen, tbl_x[0], y, tbl_x[tbl_x.Length - 1], y);
                    e.Graphics.DrawLine(pen, tbl_x[0], y + c_cell_length * 2f, tbl_x[tbl_x.Length - 1], y + c_cell_length * 2f);

                    // Rows beyond the work count are filler and get only their number and grid.
                    if (r < m_dly_rep.Works.Count)
                    {
                        WorkRecord work = m_dly_rep.Works[r];
                        layout = new RectangleF(tbl_x[1], y, tbl_x[2] - tbl_x[1], c_cell_length * 2f);
                        PrintMethods.DrawStringInBounds(e.Graphics, work.Subject, font, Brushes.Black, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                        layout = new RectangleF(tbl_x[2], y, tbl_x[3] - tbl_x[2], c_cell_length * 2f);
                        PrintMethods.DrawStringInBounds(e.Graphics, work.Memo, font, Brushes.Black, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                        float row_sum = 0f;
                        // WorkTimes must hold at least eight entries. Times of zero or less are
                        // neither drawn nor summed, so the cell stays blank. For example, times
                        // 1.5 and 2 in columns 0 and 3 add to those column totals and give a row
                        // total of 3.5.
                        for (int c = 0; c < c_work_type_count; c++)
                        {
                            if (work.WorkTimes[c] > 0)
                            {
                                sum_work_times[c] += work.WorkTimes[c];
                                row_sum += work.WorkTimes[c];
                                // The value box starts half a unit below the row top and is 1.25
                                // units tall, inside the 2-unit row.
                                layout = new RectangleF(tbl_x[c + 3], y + c_cell_length * 0.5f, tbl_x[c + 3 + 1] - tbl_x[c + 3], c_cell_length * 1.25f);
                                str = PrintMethods.GetFNumText(work.WorkTimes[c]);
                                PrintMethods.DrawStringInBounds(e.Graphics, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                            }
                        }
                        // The row-total cell stays blank when no time in the row is positive.
                        if (row_sum > 0)
                        {
                            str = PrintMethods.GetFNumText(row_sum);
                            layout = new RectangleF(tbl_x[11], y + c_cell_length * 0.5f, tbl_x[12] - tbl_x[11], c_cell_length * 1.25f);
                            PrintMethods.DrawStringInBounds(e.Graphics, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                        }
                    }
                    y += (c_cell_length * 2f);
                }

                // The totals row sits 3 units below the last row. Only the outer edges bridge the
                // gap, so a double line shows above the totals.
                float[] tbl_y2 = new float[3];
                tbl_y2[0] = y;
                tbl_y2[1] = tbl_y2[0] + 3f;
                tbl_y2[2] = tbl_y2[1] + c_cell_length * 2f;
                e.Graphics.DrawLine(pen, tbl_x[0], tbl_y2[0], tbl_x[0], tbl_y2[1]);
                e.Graphics.DrawLine(pen, tbl_x[tbl_x.Length - 1], tbl_y2[0], tbl_x[tbl_x.Length - 1], tbl_y2[1]);
                for (int c = 0; c < tbl_x.Length; c++)
                {
                    e.Graphics.DrawLine(pen, tbl_x[c], tbl_y2[1], tbl_x[c], tbl_y2[2]);
                }
                e.Graphics.DrawLine(pen, tbl_x[0], tbl_y2[1], tbl_x[tbl_x.Length - 1], tbl_y2[1]);
                e.Graphics.DrawLine(pen, tbl_x[0], tbl_y2[2], tbl_x[tbl_x.Length - 1], tbl_y2[2]);
                // The total label is placed in the memo column.
                layout = new RectangleF(tbl_x[2], tbl_y2[1], tbl_x[3] - tbl_x[2], tbl_y2[2] - tbl_y2[1]);
                PrintMethods.DrawString(e.Graphics, c_sum_label, font, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

                // The grand total is the sum of the positive column totals. Unlike the per-column
                // cells, it is written even when it is zero.
                float sum = 0;
                for (int c = 0; c < c_work_type_count; c++)
                {
                    if (sum_work_times[c] > 0.0f)
                    {
                        sum += sum_work_times[c];
                        // The box starts a quarter of the way into the row and is 0.625 of its
                        // height, which is 0.5 and 1.25 units of the 2-unit row, as in the work
                        // rows.
                        layout = new RectangleF(tbl_x[c + 3], tbl_y2[1] + (tbl_y2[2] - tbl_y2[1]) * 0.25f, tbl_x[c + 3 + 1] - tbl_x[c + 3], (tbl_y2[2] - tbl_y2[1]) / 2.0f * 1.25f);
                        str = PrintMethods.GetFNumText(sum_work_times[c]);
                        PrintMethods.DrawStringInBounds(e.Graphics, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                    }
                }
                layout = new RectangleF(tbl_x[tbl_x.Length - 2], tbl_y2[1] + (tbl_y2[2] - tbl_y2[1]) * 0.25f, tbl_x[tbl_x.Length - 1] - tbl_x[tbl_x.Length - 2], (tbl_y2[2] - tbl_y2[1]) / 2.0f * 1.25f);
                str = PrintMethods.GetFNumText(sum);
                PrintMethods.DrawStringInBounds(e.Graphics, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
            }
            // The page counter advances after each drawn page; InitForPrint resets it.
            pen.Dispose();
            m_current_page_number++;
        }

        /// <summary>
        /// Builds the same table in a new workbook and saves it to file_path. Any existing file is
        /// deleted before Excel is started. A failure inside the try ends the export with a message
        /// box rather than an exception, and Close and Quit run in every case.
        /// </summary>
        public override void ExportExcel(string file_path)
        {
            if(File.Exists(file_path))
            {
                File.Delete(file_path);
            }

            using (MngrExcel excel = new MngrExcel())
            {
                try
                {
                    double ver = double.Parse(excel.Version, System.Globalization.CultureInfo.InvariantCulture);
                    excel.DisplayAlerts = false;
                    excel.SetAllFont(c_font_name, 10.5f);

                    //１００ピクセルの横幅は何文字分か
                    double a1_width = excel.GetWidth("A1");
                    // Scale factor from the printed grid unit to sheet sizes, used for both row
                    // heights and column widths.
                    double page_width_rate = 0.72;

                    // A1's measured width divided by 8.43. Below, it divides the scaled grid unit
                    // to give a column width.
                    double one_unit = a1_width / 8.43;

                    // Same minimum of seven work rows as in print.
                    int row_num = m_dly_rep.Works.Count < 7 ? 7 : m_dly_rep.Works.Count;
                    // Length of the longest time text written, used at the end to size columns D
                    // to L.
                    int max_char_num = 0;

                    // The (row_num + 4) factors cancel, so every row gets 18.18 * 2 * 0.72, about
                    // 26.18, whatever the row count.
                    double row_height = (c_cell_length) * 2d * (row_num + 4) * page_width_rate / (row_num + 4);
                    string rows = "";
                    // The rows covered are two title rows, the header row, row_num work rows and
                    // the totals row, which is row indices 0 to row_num + 3. They are joined into
                    // one comma-separated range list.
                    for (int i = 0; i < row_num + 4; i++)
                    {
                        rows += MngrExcel.ConvertCellIndexStr(0, i) + ",";
                    }
                    rows = rows.TrimEnd(',');
                    excel.SetCellHeight(rows, row_height);
                    // row_height is reused as the column width of one grid unit: 18.18 * 0.72 /
                    // one_unit. With one_unit equal to 1, this is about 13.09.
                    row_height = (c_cell_length) * 17.5 * page_width_rate / one_unit / 17.5;


                    // Widths follow the print proportions: 1.5, 9.5 and 4 units for No, subject
                    // and memo.
                    excel.SetCellWidth("A1", row_height * 1.5);
                    excel.SetCellWidth("B1", (row_height * 10d) - (row_height * 0.5));
                    excel.SetCellWidth("C1", row_height * 4d);

                    // The two title rows are merged across A to L. The grid covers the header, the
                    // work rows and the totals row (row index row_num + 3), and the title block
                    // gets only an outer border.
                    excel.MergeCells("A1:L1,A2:L2");
                    excel.DrawLine("A3:" + MngrExcel.ConvertCellIndexStr(11, row_num + 3));
                    excel.DrawLine("A1:L2", MngrExcel.XlBordersIndex.xlEdgeTop, MngrExcel.XlLineStyle.xlContinuous);
                    excel.DrawLine("A1:L2", MngrExcel.XlBordersIndex.xlEdgeRight, MngrExcel.XlLineStyle.xlContinuous);
                    excel.DrawLine("A1:L2", MngrExcel.XlBordersIndex.xlEdgeLeft, MngrExcel.XlLineStyle.xlContinuous);
                    // A double top border on the totals row stands in for the 3-unit gap of the
                    // printed version.
                    excel.DrawLine(MngrExcel.ConvertCellIndexStr(0, row_num + 3) + ":" + MngrExcel.ConvertCellIndexStr(11, row_num + 3), MngrExcel.XlBordersIndex.xlEdgeTop, MngrExcel.XlLineStyle.xlDouble);


                    string str = "";
                    MemberConf mem_conf = m_mem_conf_list.Find(m_dly_rep.MemberId);
                    if (mem_conf != null)
                    {
                        str = mem_conf.Name;
                    }
                    str = string.Format(c_label1, m_company_name, m_dly_rep.MemberId, str);
                    excel.SetValue("A1", str);
                    str = string.Format(c_label2, m_dly_rep.Date.Year, m_dly_rep.Date.Month, m_dly_rep.Date.Day);
                    excel.SetValue("A2", str);

                    // Header captions go to row index 2, below the two merged title rows.
                    // ConvertCellIndexStr takes a zero-based column and row.
                    for (int i = 0; i < m_columns.Length; i++)
                    {
                        excel.SetValue(MngrExcel.ConvertCellIndexStr(i, 2), m_columns[i]);
                    }
                    str = MngrExcel.ConvertCellIndexStr(0, 2) + ":" + MngrExcel.ConvertCellIndexStr(m_columns.Length - 1, 2);
                    excel.SetAlignment(str, MngrExcel.XlHAlign.xlHAlignCenter, MngrExcel.XlVAlign.xlVAlignCenter);

                    float[] sum_work_times = Enumerable.Repeat(0f, c_work_type_count).ToArray();
                    // Work rows start at row index 3.
                    int y = 3;
                    for (int r = 0; r < row_num; r++)
                    {
                        str = string.Format("{0}", r + 1);
                        excel.SetValue(MngrExcel.ConvertCellIndexStr(0, y), str);
                        excel.SetAlignment(MngrExcel.ConvertCellIndexStr(0, y), MngrExcel.XlHAlign.xlHAlignCenter, MngrExcel.XlVAlign.xlVAlignCenter);

                        if (r < m_dly_rep.Works.Count)
                        {
                            WorkRecord work = m_dly_rep.Works[r];
                            excel.SetValue(MngrExcel.ConvertCellIndexStr(1, y), work.Subject);
                            excel.SetValue(MngrExcel.ConvertCellIndexStr(2, y), work.Memo);
                            float row_sum = 0f;
                            for (int c = 0; c < c_work_type_count; c++)
                            {
                                // Same rule as in print: only positive times are written and
                                // summed. max_char_num tracks the longest text for the final
                                // column width.
                                if (work.WorkTimes[c] > 0)
                                {
                                    sum_work_times[c] += work.WorkTimes[c];
                                    row_sum += work.WorkTimes[c];
                                    str = PrintMethods.GetFNumText(work.WorkTimes[c]);
                                    excel.SetValue(MngrExcel.ConvertCellIndexStr(c + 3, y), str);
                                    if (max_char_num < str.Length)
                                    {
                                        max_char_num = str.Length;
                                    }
                                }
                            }
                            if(row_sum > 0)
                            {
                                str = PrintMethods.GetFNumText(row_sum);
                                excel.SetValue(MngrExcel.ConvertCellIndexStr(11, y), str); if (max_char_num < str.Length)
                                {
                                    max_char_num = str.Length;
                                }
                            }
                        }
                        y++;
                    }

                    // After the loop, y equals row_num + 3, which is the totals row.
                    excel.SetValue(MngrExcel.ConvertCellIndexStr(2, y), c_sum_label);
                    float sum = 0f;
                    for (int c = 0; c < c_work_type_count; c++)
                    {
                        if (sum_work_times[c] > 0.0f)
                        {
                            sum += sum_work_times[c];
                            str = PrintMethods.GetFNumText(sum_work_times[c]);
                            excel.SetValue(MngrExcel.ConvertCellIndexStr(c + 3, y), str);
                            if (max_char_num < str.Length)
                            {
                                max_char_num = str.Length;
                            }
                        }
                    }
                    str = PrintMethods.GetFNumText(sum);
                    excel.SetValue(MngrExcel.ConvertCellIndexStr(11, y), str);
                    if (max_char_num < str.Length)
                    {
                        max_char_num = str.Length;
                    }

                    // Work and total columns D to L share one width. When the longest number text
                    // is over 4 characters, the width is 0.875 per character, so 6 characters give
                    // 5.25; otherwise it is two grid units.
                    excel.SetCellWidth("D1:L1", (max_char_num > 4 ? max_char_num * 0.875 : row_height*2));

                    excel.SaveAs(file_path);
                }
                catch (Exception)
                {
                    MessageBox.Show("Excelの出力に失敗しました。");
                }
                finally
                {
                    excel.Close();
                    excel.Quit();
                }
            }
        }

        /// <summary>
        /// Draws the same report into a bitmap at 1.5 times the print grid unit, with the table's
        /// top-left corner at (1, 1), then saves it to file_path in image_format. The bitmap is
        /// sized from the row count so that the whole table fits.
        /// </summary>
        public void ExportImage(string file_path, ImageFormat image_format)
        {
            // 27.27 per unit. The column layout is the same as in print, 33 units wide.
            float cell_length = c_cell_length * 1.5f;
            float[] tbl_x = new float[13];
            tbl_x[0] = 1;
            tbl_x[1] = tbl_x[0] + cell_length * 1.5f;
            tbl_x[2] = tbl_x[1] + cell_length * 10f - cell_length * 0.5f;
            tbl_x[3] = tbl_x[2] + cell_length * 4f;
            tbl_x[4] = tbl_x[3] + cell_length * 2f;
            tbl_x[5] = tbl_x[4] + cell_length * 2f;
            tbl_x[6] = tbl_x[5] + cell_length * 2f;
            tbl_x[7] = tbl_x[6] + cell_length * 2f;
            tbl_x[8] = tbl_x[7] + cell_length * 2f;
            tbl_x[9] = tbl_x[8] + cell_length * 2f;
            tbl_x[10] = tbl_x[9] + cell_length * 2f;
            tbl_x[11] = tbl_x[10] + cell_length * 2f;
            tbl_x[12] = tbl_x[11] + cell_length * 2f;
            float[] tbl_y = new float[3];
            tbl_y[0] = 1;
            tbl_y[1] = tbl_y[0] + cell_length * 4f;
            tbl_y[2] = tbl_y[1] + cell_length * 2f;

            int row_num = m_dly_rep.Works.Count < 7 ? 7 : m_dly_rep.Works.Count;
            // The bitmap adds 2 on the right. Below the header it holds the rows, the 3-unit gap,
            // the totals row and 2 extra. With 7 rows, the width is 900.91 + 2, which rounds up to
            // 903, and the height is 164.62 + 381.78 + 3 + 54.54 + 2 = 605.94, which rounds up to
            // 606.
            float print_width = tbl_x[12] + 2;
            float print_height = tbl_y[2] + cell_length * 2 * row_num + 3 + cell_length * 2 + 2;

            using (Bitmap bmp = new Bitmap((int)Math.Ceiling(print_width), (int)Math.Ceiling(print_height)))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // A new Bitmap starts transparent, so the background is filled with white first.
                g.FillRectangle(Brushes.White, 0, 0, print_width, print_height);
                Pen pen = new Pen(Color.Black, 1.5f);
                int i = 0;
                for (i = 0; i < tbl_y.Length; i++)
                {
                    g.DrawLine(pen, new PointF(tbl_x[0], tbl_y[i]), new PointF(tbl_x[12], tbl_y[i]));
                }
                for (i = 0; i < tbl_x.Length; i++)
                {
                    if (i == 0 || i == (tbl_x.Length - 1))
                    {
                        g.DrawLine(pen, new PointF(tbl_x[i], tbl_y[0]), new PointF(tbl_x[i], tbl_y[tbl_y.Length - 1]));
                    }
                    else
                    {
                        g.DrawLine(pen, new PointF(tbl_x[i], tbl_y[1]), new PointF(tbl_x[i], tbl_y[tbl_y.Length - 1]));
                    }
                }

                string str = "";
                RectangleF layout = new RectangleF(tbl_x[0], tbl_y[0], tbl_x[12] - tbl_x[0], (tbl_y[1] - tbl_y[0]) / 2f);
                MemberConf mem_conf = m_mem_conf_list.Find(m_dly_rep.MemberId);
                if (mem_conf != null)
                {
                    str = mem_conf.Name;
                }
                using (Font font = new Font(c_font_name, 12))
                {
                    str = string.Format(c_label1, m_company_name, m_dly_rep.MemberId, str);
                    PrintMethods.DrawString(g, str, font, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                    layout = new RectangleF(tbl_x[0], tbl_y[0] + (tbl_y[1] - tbl_y[0]) / 2f, tbl_x[12] - tbl_x[0], (tbl_y[1] - tbl_y[0]) / 2f);
                    str = string.Format(c_label2, m_dly_rep.Date.Year, m_dly_rep.Date.Month, m_dly_rep.Date.Day);
                    PrintMethods.DrawString(g, str, font, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                }

                using (Font font = new Font(c_font_name, 10.5f))
                {
                    for (i = 0; i < 3; i++)
                    {
                        layout = new RectangleF(tbl_x[i], tbl_y[1], tbl_x[i + 1] - tbl_x[i], tbl_y[2] - tbl_y[1]);
                        PrintMethods.DrawString(g, m_columns[i], font, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
                    }
                    for (; i < m_columns.Length - 1; i++)
                    {
                        layout = new RectangleF(tbl_x[i], tbl_y[1], tbl_x[i + 1] - tbl_x[i], tbl_y[2] - tbl_y[1]);
                        PrintMethods.DrawStringInBounds(g, m_columns[i], font, Brushes.Black, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
                    }
                    // This loop covers only index 11, the total caption.
                    for (; i < m_columns.Length; i++)
                    {
                        layout = new RectangleF(tbl_x[i], tbl_y[1], tbl_x[i + 1] - tbl_x[i], tbl_y[2] - tbl_y[1]);
                        PrintMethods.DrawString(g, m_columns[i], font, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);
                    }

                    float y = tbl_y[2];
                    float[] sum_work_times = Enumerable.Repeat(0f, c_work_type_count).ToArray();
                    for (int r = 0; r < row_num; r++)
                    {
                        layout = new RectangleF(tbl_x[0], y, tbl_x[1] - tbl_x[0], cell_length * 2f);
                        str = string.Format("{0}", r + 1);
                        PrintMethods.DrawString(g, str, font, layout, PrintMethods.TextPosX.center, PrintMethods.TextPosY.center);

                        for (i = 0; i < tbl_x.Length; i++)
                        {
                            g.DrawLine(pen, tbl_x[i], y, tbl_x[i], y + cell_length * 2f);
                        }
                        g.DrawLine(pen, tbl_x[0], y, tbl_x[tbl_x.Length - 1], y);
                        g.DrawLine(pen, tbl_x[0], y + cell_length * 2f, tbl_x[tbl_x.Length - 1], y + cell_length * 2f);

                        if (r < m_dly_rep.Works.Count)
                        {
                            WorkRecord work = m_dly_rep.Works[r];
                            layout = new RectangleF(tbl_x[1], y, tbl_x[2] - tbl_x[1], cell_length * 2f);
                            PrintMethods.DrawStringInBounds(g, work.Subject, font, Brushes.Black, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                            layout = new RectangleF(tbl_x[2], y, tbl_x[3] - tbl_x[2], cell_length * 2f);
                            PrintMethods.DrawStringInBounds(g, work.Memo, font, Brushes.Black, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                            float row_sum = 0f;
                            for (int c = 0; c < c_work_type_count; c++)
                            {
                                if (work.WorkTimes[c] > 0)
                                {
                                    sum_work_times[c] += work.WorkTimes[c];
                                    row_sum += work.WorkTimes[c];
                                    // Value boxes here are sized from c_cell_length rather than
                                    // the scaled cell_length: half a base unit down from the row
                                    // top and one base unit tall.
                                    layout = new RectangleF(tbl_x[c + 3], y + c_cell_length * 0.5f, tbl_x[c + 3 + 1] - tbl_x[c + 3], c_cell_length);
                                    str = PrintMethods.GetFNumText(work.WorkTimes[c]);
                                    PrintMethods.DrawStringInBounds(g, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                                }
                            }
                            if (row_sum > 0)
                            {
                                str = PrintMethods.GetFNumText(row_sum);
                                layout = new RectangleF(tbl_x[11], y + c_cell_length * 0.5f, tbl_x[12] - tbl_x[11], c_cell_length);
                                PrintMethods.DrawStringInBounds(g, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                            }
                        }
                        y += cell_length * 2f;
                    }

                    float[] tbl_y2 = new float[3];
                    tbl_y2[0] = y;
                    tbl_y2[1] = tbl_y2[0] + 3f;
                    tbl_y2[2] = tbl_y2[1] + cell_length * 2f;
                    g.DrawLine(pen, tbl_x[0], tbl_y2[0], tbl_x[0], tbl_y2[1]);
                    g.DrawLine(pen, tbl_x[tbl_x.Length - 1], tbl_y2[0], tbl_x[tbl_x.Length - 1], tbl_y2[1]);
                    for (i = 0; i < tbl_x.Length; i++)
                    {
                        g.DrawLine(pen, tbl_x[i], tbl_y2[1], tbl_x[i], tbl_y2[2]);
                    }
                    g.DrawLine(pen, tbl_x[0], tbl_y2[1], tbl_x[tbl_x.Length - 1], tbl_y2[1]);
                    g.DrawLine(pen, tbl_x[0], tbl_y2[2], tbl_x[tbl_x.Length - 1], tbl_y2[2]);
                    layout = new RectangleF(tbl_x[2], tbl_y2[1], tbl_x[3] - tbl_x[2], tbl_y2[2] - tbl_y2[1]);
                    PrintMethods.DrawString(g, c_sum_label, font, layout, PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);

                    float sum = 0;
                    for (int c = 0; c < c_work_type_count; c++)
                    {
                        if (sum_work_times[c] > 0.0f)
                        {
                            sum += sum_work_times[c];
                            // Totals value box: it starts a quarter of the way into the row and is
                            // half the row tall.
                            layout = new RectangleF(tbl_x[c + 3], tbl_y2[1] + (tbl_y2[2] - tbl_y2[1]) * 0.25f, tbl_x[c + 3 + 1] - tbl_x[c + 3], (tbl_y2[2] - tbl_y2[1]) / 2.0f);
                            str = PrintMethods.GetFNumText(sum_work_times[c]);
                            PrintMethods.DrawStringInBounds(g, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                        }
                    }
                    layout = new RectangleF(tbl_x[tbl_x.Length - 2], tbl_y2[1] + (tbl_y2[2] - tbl_y2[1]) * 0.25f, tbl_x[tbl_x.Length - 1] - tbl_x[tbl_x.Length - 2], (tbl_y2[2] - tbl_y2[1]) / 2.0f);
                    str = PrintMethods.GetFNumText(sum);
                    PrintMethods.DrawStringInBounds(g, str, font, Brushes.Black, layout, PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                }
                pen.Dispose();
                // The file is written only after every element has been drawn.
                bmp.Save(file_path, image_format);
            }
        }
	}
}
