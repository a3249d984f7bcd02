/*
 * Drives Excel through late-bound reflection calls, so no interop assembly is referenced at
 * compile time. The chain Application, Workbooks, a new Workbook, Sheets and the current Sheet is
 * created lazily, one level per property, and cached in fields. Each cell operation resolves an
 * A1-style range string against the cached sheet, sets properties through InvokeMember, and
 * releases the temporary range, font, borders or interior objects in a finally block.
 * SetCurrentWorkSheetNumber swaps the cached sheet, ConvertCellIndexStr and ColorToRGB turn
 * indices and colors into the forms Excel expects, and Dispose releases the cached chain from
 * sheet up to application.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace CyriNiaReportLib
{
    // Excelドライバ
    public class MngrExcel : IDisposable
    {
        /// <summary>
        /// Cache of the object chain; each field is filled on first access by its property and
        /// reset to null by ReleaseComObject, after which the next access creates or fetches it
        /// again.
        /// </summary>
        private object m_xls_app;
        private object m_xls_books;
        private object m_xls_book;
        private object m_xls_sheets;
        private object m_xls_sheet;

        public MngrExcel()
        {
        }

        public void Dispose()
        {
            // Releases children before parents, sheet first and application last; this only drops
            // references and does not call Close or Quit, so those must be called first if Excel
            // should shut down.
            ReleaseComObject(ref m_xls_sheet);
            ReleaseComObject(ref m_xls_sheets);
            ReleaseComObject(ref m_xls_book);
            ReleaseComObject(ref m_xls_books);
            ReleaseComObject(ref m_xls_app);
        }
        // COMを開放
        public static void ReleaseComObject(ref object obj)
        {
            // The finally clears the caller's variable even if the release throws, so a cached
            // field never keeps pointing at a released object.
            try
            {
                // 代替 (stubs/Excel) のオブジェクトは COM ではないので解放しない
                if (obj != null && Marshal.IsComObject(obj))
                {
                    Marshal.ReleaseComObject(obj);
                }                    
            }
            finally
            {
                obj = null;
            }
        }
        // Applicationインスタンス
        protected object App
        {
            get
            {
                // Only a NotImplementedException switches to the Excel.Application class from the
                // Excel namespace; any other failure, such as an unregistered ProgID leaving type
                // null, propagates to the caller.
                if (m_xls_app == null)
                {
                    try
                    {
                        Type type = Type.GetTypeFromProgID("Excel.Application");
                        m_xls_app = Activator.CreateInstance(type);
                    }
                    catch (NotImplementedException)
                    {
                        // COM の生成ができない (Mono) ときは Excel の代替 (stubs/Excel) を使う
                        m_xls_app = new Excel.Application();
                    }
                }
                return m_xls_app;
            }
        }
        // Workbookインスタンス
        protected object Workbooks
        {
            get
            {
                if (m_xls_books == null)
                {
                    m_xls_books = App.GetType().InvokeMember("Workbooks",
                        BindingFlags.GetProperty, null, App, null);
                }
                return m_xls_books;
            }
        }
        // Workbookインスタンス
        protected object Workbook
        {
            get
            {
                if (m_xls_book == null)
                {
                    // Type.Missing leaves Add's template argument unset, so a new blank workbook
                    // is created and cached; the first read of Workbook therefore adds a workbook.
                    object[] parameters = new object[1];
                    parameters[0] = Type.Missing;
                    m_xls_book = Workbooks.GetType().InvokeMember("Add",
                        BindingFlags.InvokeMethod, null, Workbooks, parameters);
                }
                return m_xls_book;
            }
        }
        // Sheetsインスタンス
        protected object Sheets
        {
            get
            {
                if (m_xls_sheets == null)
                {
                    m_xls_sheets = Workbook.GetType().InvokeMember("Sheets",
                        BindingFlags.GetProperty, null, Workbook, null);
                }
                return m_xls_sheets;
            }
        }
        // Sheetインスタンス
        protected object Sheet
        {
            get
            {
                if (m_xls_sheet == null)
                {
                    object[] parameters = new object[1];
                    // Item is 1-based, so the cached sheet defaults to the first sheet of the new
                    // workbook.
                    parameters[0] = 1;
                    m_xls_sheet = Sheets.GetType().InvokeMember("Item",
                        BindingFlags.GetProperty, null, Sheets, parameters);
                }
                return m_xls_sheet;
            }
        }
        // ドライババージョンを取得
        public string Version
        {
            get
            {
                object version = App.GetType().InvokeMember("Version",
                    BindingFlags.GetProperty, null, App, null);

                // Converted with ToString, so the result is Excel's own version string in whatever
                // format Excel returns.
                return version.ToString();
            }
        }
        // 警告除去
        public bool DisplayAlerts
        {
            set
            {
                // Wrapped in a one-element argument array, the shape InvokeMember needs for a
                // property setter.
                object[] parameters = new object[1]; 
                parameters[0] = value;
                
                App.GetType().InvokeMember("DisplayAlerts", 
                    BindingFlags.SetProperty, null, App, parameters);
            }
        }
        // メソッド実行
        private object InvokeMember(object obj, string method, object[] parameters)
        {
            // These helpers wrap InvokeMember for method calls and for property get and set;
            // parameters may be null when the member takes no arguments.
            return obj.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, obj, parameters);
        }
        // プロパティ設定
        private void SetProperty(object obj, string property, object[] parameters)
        {
            obj.GetType().InvokeMember(property, BindingFlags.SetProperty, null, obj, parameters);
        }
        // プロパティ取得
        private object GetProperty(object obj, string property)
        {
            return GetProperty(obj, property, null);
        }
        // プロパティ取得
        private object GetProperty(object obj, string property, object[] parameters)
        {
            return obj.GetType().InvokeMember(property, BindingFlags.GetProperty, null, obj, parameters);
        }
        // 範囲
        private object GetRange(string range_str)
        {
            // range_str is any reference the sheet's Range property accepts, for example "B3" or
            // "A1:C2", often produced by ConvertCellIndexStr; it always targets the currently
            // cached Sheet.
            object[] param = null;

            param    = new object[1];
            param[0] = range_str;
            return Sheet.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, Sheet, param);
        }
		// 範囲の値設定
		private void SetRangeValue(object range, string value)
		{
			object[] param = null;

			param = new object[1];
			param[0] = value;
			range.GetType().InvokeMember("Value", BindingFlags.SetProperty, null, range, param);
		}
        // Excelを終了
        public void Quit()
        {
            App.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, App, null);
        }
        // 保存
        public void SaveAs(string file_path)
        {
            object[] param = null;

            param = new object[1];
            param[0] = file_path;
            // Saves the cached workbook, creating it first if nothing has touched Workbook yet.
            Workbook.GetType().InvokeMember("SaveAs", BindingFlags.InvokeMethod, null, Workbook, param);
        }
        // シート取得
        public void SetCurrentWorkSheetNumber(int sheet_num)
        {
            object[] param       = null;
            // Count is read on every call, so an earlier Add is included: with 2 sheets, asking
            // for 3 adds one, and a later request for 2 picks the existing second sheet.
            int      sheet_count = (int)GetProperty(Sheets, "Count");

            // A sheet is added only when the requested number is past the current count; otherwise
            // the existing sheet of that number becomes the cached sheet.
            if (sheet_num > sheet_count)
            {
                object old_sheet = m_xls_sheet;

                // Sheets.Add takes Before, After, Count and Type, and the old sheet in the After
                // slot places the new sheet after the current one; exactly one sheet is added
                // however far sheet_num exceeds the count, so with 2 sheets a request for 5 adds a
                // single sheet named "5".
                param    = new object[4];
                param[0] = Type.Missing;
                param[1] = old_sheet;
                param[2] = Type.Missing;
                param[3] = Type.Missing;

                m_xls_sheet = InvokeMember(Sheets, "Add", param);

                // The previous sheet is released only after it has served as the anchor for Add.
                ReleaseComObject(ref old_sheet);
            }
            else
            {
                object old_sheet = m_xls_sheet;

                m_xls_sheet = GetProperty(Sheets, "Item", new object[] { sheet_num });

                ReleaseComObject(ref old_sheet);
            }

            // Every selected or added sheet is renamed to its number, so sheet 3 is named "3".
            param    = new object[1];
            param[0] = sheet_num.ToString();
            SetProperty(Sheet, "Name", param);
        }
        public void Close()
        {
            // Called with no arguments, so whether Excel asks about unsaved changes depends on the
            // DisplayAlerts setting.
            Workbook.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, Workbook, null);
        }
        // シート全体のフォント設定
        public void SetAllFont(string name, float size)
        {
            object cells = null;
            object font  = null;

            try
            {
                // Cells with no arguments covers the whole sheet, so the font applies to every
                // cell.
                cells = Sheet.GetType().InvokeMember("Cells", BindingFlags.GetProperty, null, Sheet, null);
                font  = cells.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, cells, null);

                font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { name });
                font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { size });
            }
            finally
            {
                // Released in reverse order of acquisition; ReleaseComObject skips null, so a
                // failure before font was fetched still releases cells.
                ReleaseComObject(ref font);
                ReleaseComObject(ref cells);
            }
        }
        // フォント設定
        public void SetFont(string range_str, string name, float size)
        {
            object range = null;
            object font  = null;

            try
            {
                range = GetRange(range_str);
                font  = GetProperty(range, "Font");

                SetProperty(font, "Name", new object[] { name });
                SetProperty(font, "Size", new object[] { size });
            }
            finally
            {
                ReleaseComObject(ref font);
                ReleaseComObject(ref range);
            }
        }
        // フォント設定
        public void SetFont(string range_str, string name, float size, bool bold, bool italic)
        {
            object range = null;
            object font  = null;

            try
            {
                // Same as the shorter overload, plus bold and italic flags set after name and
                // size.
                range = GetRange(range_str);
                font  = GetProperty(range, "Font");

                SetProperty(font, "Name", new object[] { name });
                SetProperty(font, "Size", new object[] { size });

                SetProperty(font, "Bold", new object[] { bold });
                SetProperty(font, "Italic", new object[] { italic });
            }
            finally
            {
                ReleaseComObject(ref font);
                ReleaseComObject(ref range);
            }
        }
        // 範囲のセルの揃え位置設定
        public void SetAlignment(string range_str, XlHAlign h, XlVAlign v)
        {
            object range = null;

            try
            {
                range = GetRange(range_str);

                // Enum values are passed boxed; their numbers match Excel's own alignment
                // constants, which is why the enums below keep Excel's values.
                SetProperty(range, "HorizontalAlignment", new object[] { h });
                SetProperty(range, "VerticalAlignment", new object[] { v });
            }
            finally
            {
                ReleaseComObject(ref range);
            }
        }
        // 範囲を線で囲む
        public void DrawLine(string range_str)
        {
            object range   = null;
            object borders = null;

            try
            {
                range = GetRange(range_str);
                // Borders without an index addresses all borders of the range at once, so every
                // cell in the range gets a thin continuous frame.
                borders = GetProperty(range, "Borders");

                SetProperty(borders, "LineStyle", new object[] { XlLineStyle.xlContinuous });
                SetProperty(borders, "Weight", new object[] { XlBorderWeight.xlThin });
            }
            finally
            {
                ReleaseComObject(ref borders);
                ReleaseComObject(ref range);
            }
        }
        // 範囲を線で囲む
        public void DrawLine(string range_str, XlBordersIndex border_index, XlLineStyle line_style)
        {
            object range   = null;
            object borders = null;

            try
            {
                range = GetRange(range_str);
                // Borders(index) selects a single edge, for example xlEdgeBottom draws only under
                // the range; the line weight is left unchanged.
                borders = GetProperty(range,"Borders", new object[] {border_index});

                SetProperty(borders, "LineStyle", new object[] { line_style });
            }
            finally
            {
                ReleaseComObject(ref borders);
                ReleaseComObject(ref range);
            }
        }
        // 複数のセルを結合する
        public void MergeCells(string range_str)
        {
            object range = null;

            try
            {
                range = GetRange(range_str);

                // Merge gets one argument, and since the array is new object[1] its value is null.
                InvokeMember(range, "Merge", new object[1]);
            }
            finally
            {
                ReleaseComObject(ref range);
            }
        }
        // セルの高さ設定
        public void SetCellHeight(string range_str, double height)
        {
            object range = null;

                try
                {
                    range = GetRange(range_str);

                    // RowHeight applies to every row the range touches, so "A3:D3" changes row 3
                    // as a whole.
                    SetProperty(range, "RowHeight", new object[] { height });
                }
                finally
                {
                    ReleaseComObject(ref range);
                }
        }
        // セルの幅設定
        public void SetCellWidth(string range_str, double width)
        {
            object range = null;

                try
                {
                    range = GetRange(range_str);

                    // ColumnWidth likewise sets whole columns of the range and is in Excel's
                    // character-width units, not points.
                    SetProperty(range, "ColumnWidth", new object[] { width });
                }
                finally
                {
                    ReleaseComObject(ref range);
                }
        }
        // セルの値設定
        public void SetValue(string range_str, string value)
        {
            object range = null;

            try
            {
                range = GetRange(range_str);

                SetRangeValue(range, value);
            }
            finally
            {
                ReleaseComObject(ref range);
            }
        }
        // セルの幅取得
        public double GetWidth(string range_str)
        {
            double ret   = 0;
            object range = null;

                try
                {
                    range = GetRange(range_str);
                    // Width is read-only and measured in points; the cast requires the returned
                    // value to be a boxed double.
                    ret = (double)GetProperty(range, "Width");
                }
                finally
                {
                    ReleaseComObject(ref range);
                }
            return ret;
        }
        // 範囲のセルの背景色設定
        public void SetCellColor(string range_str, System.Drawing.Color color)
        {
            object range = null;
            object interior = null;

                try
                {
                    range = GetRange(range_str);
                    interior = GetProperty(range, "Interior");

                    // Interior.Color takes the 0x00BBGGRR integer from ColorToRGB rather than a
                    // System.Drawing.Color.
                    SetProperty(interior, "Color", new object[] { ColorToRGB(color) });
                }
                finally
                {
                    ReleaseComObject(ref interior);
                    ReleaseComObject(ref range);
                }
        }
        // cellの文字取得
        public static string ConvertCellIndexStr(int col, int row)
        {
            // Turns a zero-based column and row into an A1 reference by counting letters up from
            // 'A'; ch_next1 and ch_next2 start as spaces meaning no letter yet, and a negative col
            // skips the loop and also yields column A.
            string ret       = "";
            char   ch        = 'A';
            char   ch_next1  = ' ';
            char   ch_next2  = ' ';

            for (int c = 0; c < col; c++)
            {
                ch++;
                // A wrapped ch carries into ch_next1 like an odometer, and a wrapped ch_next1
                // carries into ch_next2: col 25 gives "Z", col 26 gives "AA", col 27 with row 4
                // gives "AB5", col 701 gives "ZZ" and col 702 gives "AAA".
                if (ch > 'Z')
                {
                    ch = 'A';
                    if (ch_next1 == ' ')
                    {
                        ch_next1 = 'A';
                    }
                    else
                    {
                        ch_next1++;
                        if (ch_next1 > 'Z')
                        {
                            ch_next1 = 'A';
                            if (ch_next2 == ' ')
                            {
                                ch_next2 = 'A';
                            }
                            else
                            {
                                ch_next2++;
                            }
                        }
                    }
                }
            }
            // Unused leading positions are still spaces, e.g. "  A1" for col 0, row 0, and
            // TrimStart removes them; row is made 1-based here.
            ret = string.Format("{0}{1}{2}{3}",
                                System.Convert.ToString(ch_next2),
                                System.Convert.ToString(ch_next1),
                                System.Convert.ToString(ch),
                                row + 1);

            return ret.TrimStart();
        }
        // ConvertColor
        public static int ColorToRGB(System.Drawing.Color color)
        {
            // ToArgb packs the color as 0xAARRGGBB; Excel wants red in the low byte, so red and
            // blue swap and alpha is dropped.
            int argb = color.ToArgb();

            int rgb  = 0;
            // The masks keep each shifted part positive even when alpha makes argb negative:
            // Color.Red (0xFFFF0000) gives 0x0000FF = 255, and Color.Blue (0xFF0000FF) gives
            // 0xFF0000 = 16711680.
            rgb |= (argb & 0xff) << 16; 
            rgb |= (argb & 0xff00); 
            rgb |= (argb & 0xff0000) >> 16; 

            return rgb;
        }
        // 罫線の太さ
        public enum XlBorderWeight
        {
            /// <summary>
            /// Values are Excel's own constants, passed through as boxed enums; DrawLine(string)
            /// uses xlThin.
            /// </summary>
            xlMedium   = -4138,   // 普通の線。
            xlHairline = 1,   // とても細い線。
            xlThin     = 2,   // 細い線。
            xlThick    = 4    // 太い線。
        }
        // 罫線の位置
        public enum XlBordersIndex
        {
            /// <summary>
            /// Used as the index argument of Range.Borders in the three-argument DrawLine.
            /// </summary>
            xlDiagonalDown   = 5,  // セルの左上から右下までの罫線
            xlDiagonalUp     = 6,  // セルの左下から右上までの罫線
            xlEdgeLeft       = 7,  // セル範囲内の左辺の罫線
            xlEdgeTop        = 8,  // セル範囲内の上辺の罫線
            xlEdgeBottom     = 9,  // セル範囲内の下辺の罫線
            xlEdgeRight      = 10,  // セル範囲内の右辺の罫線
            xlInsideVertical = 11,  // セル範囲内の全ての垂直罫線
            xlInsideHorizontal = 12,  // セル範囲内の全ての水平罫線
        }
        // 横方向の配置
        public enum XlHAlign
        {
            xlHAlignRight    = -4152,	// 右詰め。
            xlHAlignLeft     = -4131,	// 左詰め。
            xlHAlignJustify  = -4130,	// 両端揃え。
            xlHAlignDistributed = -4117,	// 均等割り。
            xlHAlignCenter   = -4108,	// 中央揃え。
            xlHAlignGeneral  = 1,	// 標準。
            xlHAlignFill     = 5,	// 選択範囲に合わせて繰り返す。
            xlHAlignCenterAcrossSelection = 7	//選択範囲内で中央。
        }
        // 線の種類
        public enum XlLineStyle
        {
            /// <summary>
            /// Assigned to LineStyle; xlContinuous is the fixed style of the one-argument DrawLine.
            /// </summary>
            xlLineStyleNone = -4142,	// 線を引かない。
            xlDouble = -4119,	// 2本組線。
            xlDot = -4118,	// 点線。
            xlDash = -4115,	// 破線。
            xlContinuous = 1,	// 連続線。
            xlDashDot = 4,	// 一点鎖線。
            xlDashDotDot = 5,	// 二点鎖線。
            xlSlantDashDot = 13	// 斜体の一点鎖線。
        }
        // 縦方向の配置
        public enum XlVAlign
        {
            xlVAlignTop   = -4160,	// 上詰め。
            xlVAlignJustify = -4130,	// 両端揃え。
            xlVAlignDistributed = -4117,	// 均等割り付け。
            xlVAlignCenter = -4108,	// 中央揃え。
            xlVAlignBottom = -4107,	// 下詰め。
        }
    }
}
