/*
 * Wraps the selected report in an ExportBase and drives it through one PrintDocument, shared by
 * the preview control and the printer. BeginPrint resets the export. Each PrintPage may skip ahead
 * to the first requested page, then draws one page and stops after the last requested one. Excel
 * output goes straight to ExportExcel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using CyriNiaReportLib;

namespace CyriNiaReportLookUp
{
    /// <summary>
    /// LookUpForm の 1 行 (tag) を帳票の種類に応じて印刷プレビューし、印刷・Excel出力する
    /// </summary>
    public partial class PreviewForm : Form
    {
        private ExportBase m_export;

        public PreviewForm(PostgresConf db_conf, Interrogating inquiry, ListMemberConf mem_conf_list, List<GroupRecord> group_record_list, object tag)
        {
            InitializeComponent();

            this.Text = Define.AppCaption;
            // tag は日報なら DailyReport、月報なら List<DailyReport>、エラーログなら List<ErrorLog>
            switch (inquiry.ReportType)
            {
                case Interrogating.ReportTypes.daily_report:
                    // Each case casts tag to the type its export expects; a mismatched tag throws
                    // InvalidCastException here.
                    this.m_export = new ExportDailyReport(db_conf, inquiry, mem_conf_list, (DailyReport)tag);
                    break;
                case Interrogating.ReportTypes.error_log:
                    this.m_export = new ExportErrorLog(db_conf, inquiry, mem_conf_list, (List<ErrorLog>)tag);
                    break;
                default:
                    // Any report type other than daily report or error log lands here, so it is
                    // treated as the monthly report.
                    this.m_export = new ExportMonthlyReport(db_conf, inquiry, mem_conf_list, group_record_list, (List<DailyReport>)tag);
                    // 月報の表は横幅が 1026 (1/100 インチ) あるので横向き
                    this.printDocument.DefaultPageSettings.Landscape = true;
                    break;
            }
            // The preview runs the same BeginPrint, QueryPageSettings and PrintPage handlers as a
            // real printout.
            this.printPreviewControl.Document = this.printDocument;
        }

        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // This runs before every preview and every printout, so each pass starts the export
            // from its first page.
            this.m_export.InitForPrint();
        }

        private void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            // Mono のプレビューは横向きでも縦の用紙に描くので、プレビューでは用紙の縦横を入れ替える
            if (e.PageSettings.Landscape && this.printDocument.PrintController.IsPreview)
            {
                PaperSize size = e.PageSettings.PaperSize;
                e.PageSettings.Landscape = false;
                // Paper sizes are in 1/100 inch, so A4 at 827 x 1169 becomes a portrait page of
                // 1169 x 827.
                e.PageSettings.PaperSize = new PaperSize(size.PaperName, size.Height, size.Width);
            }
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            PrinterSettings settings = this.printDocument.PrinterSettings;
            bool some_pages = (settings.PrintRange == PrintRange.SomePages);
            // Mono (libgdiplus) のプリンター出力は文字を 100/72 倍の大きさと位置に描くので、
            // 単位をポイントにして 0.72 倍し、1/100 インチの座標のまま文字も合うようにする
            // (Graphics はページ間で使い回されるので、変換は毎ページ初期化してから)
            if (!this.printDocument.PrintController.IsPreview)
            {
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ResetTransform();
                // For example, x = 100 (one inch in 1/100 inch) becomes 72 points, which is still
                // one inch.
                e.Graphics.ScaleTransform(0.72f, 0.72f);
            }
            // 途中のページから印刷する場合は、そのページまで読み進める
            if (some_pages && this.m_export.CurrentPageNumber < settings.FromPage)
            {
                this.m_export.CalcToPrintPage(e, settings.FromPage);
            }
            this.m_export.DrawPrintImage(e);
            // The check runs after drawing: with pages 2–3 selected, printing ends once
            // CurrentPageNumber passes 3, even if the export has more pages.
            if (some_pages && this.m_export.CurrentPageNumber > settings.ToPage)
            {
                e.HasMorePages = false;
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (this.printDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Mono のプレビューはプレビュー用の PrintController を残すので、プリンター用に戻す
                this.printDocument.PrintController = new StandardPrintController();
                this.printDocument.Print();
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                this.m_export.ExportExcel(this.saveFileDialog.FileName);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
