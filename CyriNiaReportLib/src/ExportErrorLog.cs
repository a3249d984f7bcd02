/*
 * Lays out a list of error log entries as a five-column table: time, error number, message,
 * employee number and received-mail number. The table is either printed page by page through
 * PrintPageEventArgs or written to an Excel workbook. Printing keeps state between calls.
 * InitForPrint resets the page counter and the row cursor, and CalcToPrintPage runs DrawPrintImage
 * in measure-only mode to move both forward to the first requested page. Each later DrawPrintImage
 * call draws one page and moves the cursor past the rows it placed. The Excel export does not use
 * that cursor and always writes every entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

using Npgsql;                   // DBコントロール用


namespace CyriNiaReportLib
{
    /// <summary>
    /// エラーログ一覧を出力するクラス
    /// </summary>
    public class ExportErrorLog : ExportBase
    {
        /// <summary>
        /// カラムヘッダ
        /// </summary>
        private static readonly string[] c_column_headers = new string[] { "日時", "エラー番号", "メッセージ", "社員番号", "受信番号" };

        /// <summary>
        /// DB情報
        /// </summary>
        private PostgresConf m_db_conf;

        /// <summary>
        /// 指定期間内のメールに関する情報
        /// </summary>
        private Interrogating m_interrogating;

        /// <summary>
        /// スレッドごとの投稿メールに関する情報のクラスリスト
        /// </summary>
        private ListMemberConf m_mem_conf_list;

        /// <summary>
        /// エラーログ情報リスト
        /// </summary>
        private List<ErrorLog> m_err_list;

        /// <summary>
        /// 現在のエラーログ情報リストのindex
        /// </summary>
        private int m_cur_err_idx;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="db_conf">DB情報</param>
        /// <param name="inquiry">指定期間内のメールに関する情報</param>
        /// <param name="mem_conf_list">スレッドごとの投稿メールに関する情報のクラスリスト</param>
        /// <param name="err_list">エラーログ情報リスト</param>
        public ExportErrorLog(PostgresConf db_conf, Interrogating inquiry, ListMemberConf mem_conf_list, List<ErrorLog> err_list)
        {
            m_db_conf = db_conf;
            m_interrogating = inquiry;
            m_mem_conf_list = mem_conf_list;
            m_err_list = err_list;
            // The row cursor starts at the first entry. The list is held by reference, so later
            // changes made by the caller show up in the output.
            m_cur_err_idx = 0;
        }

        /// <summary>
        /// Call this before each print run: it rewinds to page 1 and the first entry, because
        /// DrawPrintImage only ever moves the cursor forward.
        /// </summary>
        public override void InitForPrint()
        {
            m_current_page_number = 1;
            m_cur_err_idx = 0;
        }

        public override void CalcToPrintPage(PrintPageEventArgs e, int from_page)
        {
            // While this flag is set, DrawPrintImage measures rows and advances the page number
            // and cursor but draws nothing.
            m_is_calc_for_print = true;
            // Each pass uses up one page. Once every entry has been used, each further call still
            // increments the page number, so the loop ends even when from_page lies past the last
            // page. Example: with from_page 3, two measuring passes run, leaving the cursor on the
            // first row of page 3.
            while (m_current_page_number < from_page)
            {
                DrawPrintImage(e);
                // HasMorePages is reset after every measuring pass, so on return it is false
                // however many entries remain.
                e.HasMorePages = false;
            }
            // Cleared before returning so that the next DrawPrintImage call draws for real.
            m_is_calc_for_print = false;
        }

        public override void DrawPrintImage(PrintPageEventArgs e)
        {
            // Column edges for five columns of widths 120, 70, 350, 70 and 70, starting 30 units
            // left of the margin. Example: with MarginBounds.X = 100 the edges are 70, 190, 260,
            // 610, 680 and 750.
            float[] pos_x_org_list = new float[6];
            pos_x_org_list[0] = e.MarginBounds.X - 30;
            pos_x_org_list[1] = pos_x_org_list[0] + 120;
            pos_x_org_list[2] = pos_x_org_list[1] + 70;
            pos_x_org_list[3] = pos_x_org_list[2] + 350;
            pos_x_org_list[4] = pos_x_org_list[3] + 70;
            pos_x_org_list[5] = pos_x_org_list[4] + 70;
            // The header row runs from the top margin to 20 units below it, and entry rows start
            // at pos_y_org_list[1].
            float[] pos_y_org_list = new float[2];
            pos_y_org_list[0] = e.MarginBounds.Y;
            pos_y_org_list[1] = pos_y_org_list[0] + 20;
            Font pr_font = new Font("ＭＳ Ｐゴシック", 9);

            try
            {
                Pen pen_line = new Pen(Color.Black, 1);
                // The header grid and captions are drawn on every page, but not when only
                // measuring.
                if (m_is_calc_for_print == false)
                {
                    // 外枠線
                    for (int i = 0; i < pos_y_org_list.Length; i++)
                    {
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[0], pos_y_org_list[i]),
                                            new PointF(pos_x_org_list[pos_x_org_list.Length - 1], pos_y_org_list[i]));
                    }
                    for (int i = 0; i < pos_x_org_list.Length; i++)
                    {
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[i], pos_y_org_list[0]),
                                            new PointF(pos_x_org_list[i], pos_y_org_list[(pos_y_org_list.Length - 1)]));
                    }
                    // カラムヘッダ
                    for (int i = 0; i < pos_x_org_list.Length - 1; i++)
                    {
                        System.Drawing.RectangleF rect = new RectangleF(pos_x_org_list[i], pos_y_org_list[0],
                                                               (pos_x_org_list[i + 1] - pos_x_org_list[i]), (pos_y_org_list[1] - pos_y_org_list[0]));
                        PrintMethods.DrawString(e.Graphics, c_column_headers[i], pr_font, rect,
                                                PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                    }
                }
                // start_err_idx records the first entry of this page, so the overflow test below
                // can tell whether any row has been placed yet.
                float pos_y = pos_y_org_list[1];
                int start_err_idx = m_cur_err_idx;
                // エラーログ一覧
                while (m_cur_err_idx < m_err_list.Count)
                {
                    // エラーログ
                    ErrorLog err = m_err_list[m_cur_err_idx];
                    // メッセージ
                    System.Drawing.RectangleF rect = new System.Drawing.RectangleF(pos_x_org_list[2], pos_y,
                                                            (pos_x_org_list[3] - pos_x_org_list[2]), e.MarginBounds.Height);
                    // The message is measured within its column width, and the height returned
                    // becomes the height of the whole row.
                    rect = PrintMethods.GetTextRect(e.Graphics, pr_font, rect, err.Message);

                    // Rows are never shorter than the 20-unit header, even for an empty or
                    // one-line message.
                    if (rect.Height < 20)
                    {
                        rect.Height = 20;
                    }

                    // A row that would cross the bottom margin moves to the next page, unless it
                    // is the first row on this page. That exception means every page consumes at
                    // least one entry. Example: with the bottom margin at 1000 and pos_y at 990, a
                    // 20-unit row (bottom 1010) ends the page and stays the current entry for the
                    // next one.
                    if ((int)rect.Bottom > e.MarginBounds.Bottom && start_err_idx != m_cur_err_idx)
                    {
                        e.HasMorePages = true;
                        m_current_page_number++;
                        break;
                    }

                    // Each cell draws its own left edge and bottom edge. The top edge comes from
                    // the row above or the header line, and the table's right edge is drawn after
                    // the last cell.
                    if (m_is_calc_for_print == false)
                    {
                        // 日時
                        rect = new System.Drawing.RectangleF(pos_x_org_list[0], pos_y, pos_x_org_list[1] - pos_x_org_list[0], rect.Height);
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[0], pos_y), new PointF(pos_x_org_list[0], rect.Bottom));
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[0], rect.Bottom), new PointF(pos_x_org_list[1], rect.Bottom));
                        PrintMethods.DrawString(e.Graphics, err.Date.ToString("yyyy/MM/dd HH:mm:ss"), pr_font, rect
                                                , PrintMethods.TextPosX.left, PrintMethods.TextPosY.center);
                        // エラー番号
                        rect = new System.Drawing.RectangleF(pos_x_org_list[1], pos_y, pos_x_org_list[2] - pos_x_org_list[1], rect.Height);
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[1], pos_y), new PointF(pos_x_org_list[1], rect.Bottom));
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[1], rect.Bottom), new PointF(pos_x_org_list[2], rect.Bottom));
                        PrintMethods.DrawString(e.Graphics, err.ErrNum.ToString(), pr_font, rect
                                                , PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                        // メッセージ
                        rect = new System.Drawing.RectangleF(pos_x_org_list[2], pos_y, pos_x_org_list[3] - pos_x_org_list[2], rect.Height);
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[2], pos_y), new PointF(pos_x_org_list[2], rect.Bottom));
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[2], rect.Bottom), new PointF(pos_x_org_list[3], rect.Bottom));
                        PrintMethods.DrawString(e.Graphics, err.Message, pr_font, rect
                                                , PrintMethods.TextPosX.left, PrintMethods.TextPosY.center, true);
                        // 社員番号
                        rect= new System.Drawing.RectangleF(pos_x_org_list[3], pos_y, pos_x_org_list[4] - pos_x_org_list[3], rect.Height);
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[3], pos_y), new PointF(pos_x_org_list[3], rect.Bottom));
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[3], rect.Bottom), new PointF(pos_x_org_list[4], rect.Bottom));
                        // Employee numbers are drawn only when positive, zero-padded to three
                        // digits (7 prints as 007). Zero or a negative value leaves the cell
                        // blank.
                        if (err.MemberId > 0)
                        {
                            PrintMethods.DrawString(e.Graphics, String.Format("{0:D3}", err.MemberId), pr_font, rect
                                                    , PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                        }
                        // 受信番号
                        rect = new System.Drawing.RectangleF(pos_x_org_list[4], pos_y, pos_x_org_list[5] - pos_x_org_list[4], rect.Height);
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[4], pos_y), new PointF(pos_x_org_list[4], rect.Bottom));
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[4], rect.Bottom), new PointF(pos_x_org_list[5], rect.Bottom));
                        // A received-mail number of zero or less likewise leaves the cell blank.
                        if (err.RcvMailId > 0)
                        {
                            PrintMethods.DrawString(e.Graphics, err.RcvMailId.ToString(), pr_font, rect
                                                    , PrintMethods.TextPosX.right, PrintMethods.TextPosY.center);
                        }
                        e.Graphics.DrawLine(pen_line, new PointF(pos_x_org_list[5], pos_y), new PointF(pos_x_org_list[5], rect.Bottom));
                    }
                    // pos_y and the cursor advance in measuring mode too, which is what lets
                    // CalcToPrintPage skip pages.
                    pos_y += rect.Height;
                    m_cur_err_idx++;
                }
                // After the last entry the counter is also incremented, as on a page break, so in
                // both cases m_current_page_number names the next page.
                if (m_cur_err_idx >= m_err_list.Count)
                {
                    m_current_page_number++;
                }
                pen_line.Dispose();
            }
            finally
            {
                // The font is disposed in finally, so it is released even when drawing throws.
                if (pr_font != null)
                {
                    pr_font.Dispose();
                }
            }
        }

        // エクスポート形式=Excel
        public override void ExportExcel(string file_path)
        {
            // Any existing file at the target path is removed first, so the old file is gone even
            // if the export then fails.
            if (System.IO.File.Exists(file_path))
            {
                System.IO.File.Delete(file_path);
            }

            using (MngrExcel mng_excel = new MngrExcel())
            {
                try
                {
                    int version = (int)double.Parse(mng_excel.Version, System.Globalization.CultureInfo.InvariantCulture);
                    mng_excel.DisplayAlerts = false;
                    mng_excel.SetAllFont("ＭＳ Ｐゴシック", 9f);

                    // Cumulative right edges of columns A to E, for widths 120, 70, 317, 70 and
                    // 70.
                    float[] pos_x_org_list = new float[5];
                    pos_x_org_list[0] = 120;
                    pos_x_org_list[1] = pos_x_org_list[0] + 70;
                    pos_x_org_list[2] = pos_x_org_list[1] + 317;
                    pos_x_org_list[3] = pos_x_org_list[2] + 70;
                    pos_x_org_list[4] = pos_x_org_list[3] + 70;
                    double widthA1 = mng_excel.GetWidth("A1");
                    double coefUnit = 0.72;
                    // coefA1 scales by how A1's current width compares with 8.43, keeping the
                    // widths in proportion to the sheet's actual column width. Example: with A1 at
                    // 8.43, column A gets 120 × 0.72 = 86.4 and column C gets 317 × 0.72 = 228.24.
                    double coefA1 = widthA1 / 8.43;

                    // 列幅を1単位0.75ポイント(列幅0.08文字)
                    {
                        // A1:B1
                        double width = pos_x_org_list[0] * coefUnit / coefA1;
                        mng_excel.SetCellWidth("A1", width);
                        // B1:C1
                        width = (pos_x_org_list[1] - pos_x_org_list[0]) * coefUnit / coefA1;
                        mng_excel.SetCellWidth("B1", width);
                        // C1:D1
                        width = (pos_x_org_list[2] - pos_x_org_list[1]) * coefUnit / coefA1;
                        mng_excel.SetCellWidth("C1", width);
                        // D1:E1
                        width = (pos_x_org_list[3] - pos_x_org_list[2]) * coefUnit / coefA1;
                        mng_excel.SetCellWidth("D1", width);
                    }
                    // 外枠線
                    mng_excel.DrawLine("A1:E1");
                    // カラムヘッダ
                    for (int i = 0; i < c_column_headers.Length; i++)
                    {
                        // Header captions go in row index 0, one column per caption, and entry n
                        // goes in row n + 1.
                        string range = MngrExcel.ConvertCellIndexStr(i, 0);
                        mng_excel.SetValue(range, c_column_headers[i]);
                    }
                    // エラーログ一覧
                    for (int err_idx = 0; err_idx < m_err_list.Count; err_idx++)
                    {
                        ErrorLog err = m_err_list[err_idx];
                        // 日時
                        {
                            string range = MngrExcel.ConvertCellIndexStr(0, err_idx + 1);
                            // The time is written as text in yyyyMMdd HH:mm:ss form.
                            mng_excel.SetValue(range, err.Date.ToString("yyyyMMdd HH:mm:ss"));
                        }
                        // エラー番号
                        {
                            string range = MngrExcel.ConvertCellIndexStr(1, err_idx + 1);
                            mng_excel.SetValue(range, err.ErrNum.ToString());
                        }
                        // メッセージ
                        {
                            string range = MngrExcel.ConvertCellIndexStr(2, err_idx + 1);
                            mng_excel.SetValue(range, err.Message);
                        }
                        // 社員番号 (印刷と同じく、無ければ空欄)
                        if (err.MemberId > 0)
                        {
                            string range = MngrExcel.ConvertCellIndexStr(3, err_idx + 1);
                            // Zero-padded to three digits as in print, for example 7 becomes 007.
                            mng_excel.SetValue(range, err.MemberId.ToString("D3"));
                        }
                        // 受信番号
                        if (err.RcvMailId > 0)
                        {
                            string range = MngrExcel.ConvertCellIndexStr(4, err_idx + 1);
                            mng_excel.SetValue(range, err.RcvMailId.ToString());
                        }
                        // 内枠線
                        {
                            // The border covers the whole row from column 0 to column 4, including
                            // cells left blank.
                            string range = MngrExcel.ConvertCellIndexStr(0, err_idx + 1) +
                                           ":" + MngrExcel.ConvertCellIndexStr(4, err_idx + 1);
                            mng_excel.DrawLine(range);
                        }
                    }

                    mng_excel.SaveAs(file_path);
                }
                catch (System.Exception)
                {
                    // Any failure, including the version parse, is only shown in a message box. No
                    // exception or return value tells the caller.
                    System.Windows.Forms.MessageBox.Show("Excelの出力に失敗しました。");
                }
                finally
                {
                    // Close and Quit run whether or not the export succeeded, before the using
                    // block disposes the manager.
                    mng_excel.Close();
                    mng_excel.Quit();
                }
            }
        }
    }
}
