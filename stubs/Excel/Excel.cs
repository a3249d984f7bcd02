// Excel (COM の Excel.Application) の代替。MngrExcel が遅延バインディングで呼ぶメンバーだけを持ち、
// SaveAs で NPOI により .xls を書く (シート名、値、結合、列幅、行の高さ。書式は受け取るだけ)。
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using NPOI.HSSF.UserModel;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Excel
{
    public class Application
    {
        // 版は Excel 2016 のもの (2013 以降と同じく、新しいブックはシート 1 枚で始まる)
        public string Version { get { return "16.0"; } }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
        /// <summary>
        /// Quit does nothing in this stub, whereas in Excel it ends the Excel application.
        /// </summary>
        public void Quit() { }
    }

    public class Workbooks
    {
        /// <summary>
        /// The template argument is ignored: the book always starts empty with one sheet, whereas
        /// Excel would base the new workbook on the template.
        /// </summary>
        public Workbook Add(object template = null)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        private readonly HSSFWorkbook m_book = new HSSFWorkbook();

        public Workbook()
        {
            Sheets = new Sheets(m_book);
            Sheets.Add();
        }
        public Sheets Sheets { get; }
        public void SaveAs(string file_name)
        {
            using (FileStream stream = File.Create(file_name))
            {
                m_book.Write(stream);
            }
        }
        public void Close()
        {
            m_book.Close();
        }
    }

    public class Sheets
    {
        private readonly HSSFWorkbook m_book;
        private readonly List<Worksheet> m_sheets = new List<Worksheet>();

        public Sheets(HSSFWorkbook book)
        {
            m_book = book;
        }
        // 番号は 1 から
        [IndexerName("Item")]
        public Worksheet this[int index] { get { return m_sheets[index - 1]; } }
        public int Count { get { return m_sheets.Count; } }
        // after の後ろ (無ければ末尾) に加える。before、count、type は使われないので受け取るだけ
        public Worksheet Add(object before = null, object after = null, object count = null, object type = null)
        {
            Worksheet sheet = new Worksheet(m_book.CreateSheet("Sheet" + (m_sheets.Count + 1)));
            int index = (after is Worksheet) ? m_sheets.IndexOf((Worksheet)after) + 1 : m_sheets.Count;
            m_sheets.Insert(index, sheet);
            m_book.SetSheetOrder(sheet.Name, index);
            return sheet;
        }
    }

    public class Worksheet
    {
        private readonly ISheet m_sheet;

        public Worksheet(ISheet sheet)
        {
            m_sheet = sheet;
        }
        public string Name
        {
            get { return m_sheet.SheetName; }
            set { m_sheet.Workbook.SetSheetName(m_sheet.Workbook.GetSheetIndex(m_sheet), value); }
        }
        // "A1"、"A1:C3" とそのカンマ区切り
        [IndexerName("Range")]
        public Range this[string address]
        {
            get { return new Range(m_sheet, address.Split(',').Select(CellRangeAddress.ValueOf).ToArray()); }
        }
        public Range Cells
        {
            get { return new Range(m_sheet, new[] { new CellRangeAddress(0, SpreadsheetVersion.EXCEL97.LastRowIndex, 0, SpreadsheetVersion.EXCEL97.LastColumnIndex) }); }
        }
    }

    public class Range
    {
        private readonly ISheet m_sheet;
        private readonly CellRangeAddress[] m_areas;

        public Range(ISheet sheet, CellRangeAddress[] areas)
        {
            m_sheet = sheet;
            m_areas = areas;
        }
        private IEnumerable<int> Rows
        {
            get { return m_areas.SelectMany(a => Enumerable.Range(a.FirstRow, a.LastRow - a.FirstRow + 1)).Distinct(); }
        }
        private IEnumerable<int> Columns
        {
            get { return m_areas.SelectMany(a => Enumerable.Range(a.FirstColumn, a.LastColumn - a.FirstColumn + 1)).Distinct(); }
        }
        // 範囲のすべてのセルに同じ値
        public string Value
        {
            set
            {
                foreach (CellRangeAddress area in m_areas)
                {
                    for (int row = area.FirstRow; row <= area.LastRow; row++)
                    {
                        for (int col = area.FirstColumn; col <= area.LastColumn; col++)
                        {
                            CellUtil.GetCell(CellUtil.GetRow(row, m_sheet), col).SetCellValue(value);
                        }
                    }
                }
            }
        }
        public double RowHeight
        {
            set
            {
                foreach (int row in Rows)
                {
                    CellUtil.GetRow(row, m_sheet).HeightInPoints = (float)value;
                }
            }
        }
        // 文字数 (NPOI の単位は 1/256 文字)
        public double ColumnWidth
        {
            set
            {
                foreach (int col in Columns)
                {
                    m_sheet.SetColumnWidth(col, (int)(value * 256));
                }
            }
        }
        // ポイント (1 ピクセル = 0.75 ポイント、標準の列は 64 ピクセル = 48 ポイント)
        public double Width
        {
            get { return Columns.Sum(c => m_sheet.GetColumnWidthInPixels(c) * 0.75); }
        }
        /// <summary>
        /// The across argument is ignored, and each area is always merged as one block. In Excel,
        /// across set to true merges each row of the range as a separate block.
        /// </summary>
        public void Merge(object across)
        {
            foreach (CellRangeAddress area in m_areas)
            {
                m_sheet.AddMergedRegion(area);
            }
        }
        public Font Font { get; } = new Font();
        public Interior Interior { get; } = new Interior();
        public object HorizontalAlignment { get; set; }
        public object VerticalAlignment { get; set; }
        // 位置の指定があっても無くても範囲の罫線
        [IndexerName("Borders")]
        public Borders this[params object[] index] { get { return new Borders(); } }
    }

    public class Font
    {
        public string Name { get; set; }
        public float Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
    }

    public class Borders
    {
        public object LineStyle { get; set; }
        public object Weight { get; set; }
    }

    public class Interior
    {
        public int Color { get; set; }
    }
}
