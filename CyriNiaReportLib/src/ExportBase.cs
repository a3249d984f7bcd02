/*
 * Abstract base for report exporters: subclasses prepare for printing, lay out pages from a given
 * page, draw each page and write an Excel file.
 */
using System.Drawing.Printing;

namespace CyriNiaReportLib
{
	public abstract class ExportBase
	{

		protected bool m_is_calc_for_print = false;
		protected int  m_current_page_number = 1;
		public int CurrentPageNumber
		{
			get { return m_current_page_number; }
		}

		public abstract void InitForPrint();
		public abstract void CalcToPrintPage(PrintPageEventArgs e, int from_page);
		public abstract void DrawPrintImage(PrintPageEventArgs e);
		public abstract void ExportExcel(string file_path);

	}
}
