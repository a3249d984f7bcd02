/*
 * Runs the process as a Windows service by handing one ReportService instance to the service
 * control manager.
 */
using System.ServiceProcess;

namespace CyriNiaReportService
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
            { 
                new ReportService() 
            };
            // Blocks until the service stops; the process must be started by the service control
            // manager.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
