/*
 * A ListView whose DoubleBuffered property always returns true, so any assignment to it is
 * silently ignored and buffering stays on.
 */
using System.Windows.Forms;

namespace CyriNiaReportLib
{
    // ダブルバッファリング対応ListView
    public class DoubleBufferedListView : ListView
    {
        protected override bool DoubleBuffered
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
    }
}
