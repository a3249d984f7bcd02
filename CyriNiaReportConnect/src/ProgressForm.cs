/*
 * Runs a caller-supplied DoWork handler on a BackgroundWorker behind a progress bar and message.
 * Work starts when the form is first shown. Progress reports update the bar and label on the UI
 * thread. Completion stores e.Result for Result and closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyriNiaReportConnect
{
    public partial class ProgressForm : Form
    {
        private object m_argument;
        private object m_result;

        public ProgressForm(string title, DoWorkEventHandler work, object argument)
        {
            InitializeComponent();

            this.Text = title;
            this.bgWorker.DoWork += work;
            this.m_argument = argument;
        }

        /// <summary>
        /// 処理 (DoWork) の e.Result
        /// </summary>
        public object Result
        {
            get { return m_result; }
        }

        private void ProgressForm_Shown(object sender, EventArgs e)
        {
            // 表示されたら処理を開始
            this.bgWorker.RunWorkerAsync(this.m_argument);
        }

        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar.Value = e.ProgressPercentage;
            // The work handler must pass a string or null as UserState to ReportProgress, and a
            // percentage within the bar's range, or these lines throw.
            this.lblMessage.Text = (string)e.UserState;
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 処理の結果を保持して閉じる
            this.m_result = e.Result;
            this.Close();
        }
    }
}
