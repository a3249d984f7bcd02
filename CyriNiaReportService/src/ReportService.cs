/*
 * Runs as a service that polls a mailbox on a worker thread. OnStart reads the connection
 * settings, then starts Work. Work receives once at once and then once per interval. Each pass
 * loads the members from the database, reads the list of UIDs already seen, receives new mail with
 * it, saves the list and hands the messages to ParseMessage.SetDB. MdrException and
 * MdrExceptionList are written to the database error log. OnStop sets m_stop_event and waits for
 * the thread to end, so a pass that is running finishes first.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;

using CyriNiaReportLib;
using OpenPop.Mime;

namespace CyriNiaReportService
{
    // メール受信サービス (CyriNiaReportConnect の MainForm が "CyriNiaReport" として開始、停止する)
    public partial class ReportService : ServiceBase
    {
        private ConnectionConf m_cnct_conf;
        private Thread m_thread;
        private ManualResetEvent m_stop_event = new ManualResetEvent(false);

        public ReportService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            m_cnct_conf = new ConnectionConf();
            // Read runs only if InitDirectoryPath succeeded, since it needs SharedData.SavePath.
            // An exception thrown from OnStart makes the service fail to start instead of running
            // without settings.
            if (!SharedData.InitDirectoryPath() || !m_cnct_conf.Read(SharedData.SavePath))
            {
                // 通信設定が読めなければ開始しない
                throw new InvalidOperationException("通信設定を読み込めません。");
            }

            // The event may still be set from an earlier stop. Without the reset, WaitOne would
            // return true at once and the thread would end after a single pass.
            m_stop_event.Reset();
            m_thread = new Thread(Work);
            m_thread.Start();
        }

        protected override void OnStop()
        {
            m_stop_event.Set();
            m_thread.Join();
        }

        // 開始直後に 1 回、その後は受信間隔 (分) ごとに受信する
        private void Work()
        {
            // WaitOne acts as both the interval and the stop signal: a RecieveTimeSpan of 5 waits
            // 300000 ms, and a Set from OnStop ends the wait and the loop at once.
            do
            {
                try
                {
                    Recieve();
                }
                catch (Exception)
                {
                    // エラーログ (DB) に書けなかったときは次の受信まで待つ
                }
            } while (!m_stop_event.WaitOne(m_cnct_conf.MailConf.RecieveTimeSpan * 60 * 1000));
        }

        // 受信して、解析、登録、返信する。エラーはエラーログに記録する
        private void Recieve()
        {
            try
            {
                ListMemberConf mem_conf_list = new ListMemberConf();
                mem_conf_list.GetMembersFromDb(m_cnct_conf.DbConf);

                List<string> seen_uids = MngrPop.GetSeenUids();
                List<Message> messages = MngrPop.Recieve(m_cnct_conf.MailConf, seen_uids);
                // The list is saved before parsing, so a failure in SetDB does not lose the UIDs
                // recorded by this pass.
                MngrPop.SaveSeenUids(seen_uids);

                ParseMessage.SetDB(m_cnct_conf, mem_conf_list, messages);
            }
            catch (MdrException ex)
            {
                // Exceptions of any other type pass on to Work's catch and are dropped.
                ErrorLog.SetError(m_cnct_conf.DbConf, ex, ex.MemberId, ex.MailId);
            }
            catch (MdrExceptionList ex)
            {
                ErrorLog.SetError(m_cnct_conf.DbConf, ex);
            }
        }
    }
}
