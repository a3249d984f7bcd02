// Windows のサービス管理 (ServiceController) と WMI の Win32_Service (ManagementObject) の代替。
// この機械ではサービスを Debian の mono-service が動かす。CyriNiaReportConnect の MainForm が使うメンバーだけを持ち、
// インストールされたサービス CyriNiaReport を、実行中のプログラムのフォルダの CyriNiaReportService.exe と、
// README の mono-service のコマンドが使うロックファイルとして扱う。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        Running = 4
    }

    public class ServiceController : IDisposable
    {
        private readonly string m_name;

        public ServiceController(string name)
        {
            m_name = name;
        }

        // ロックファイルの PID のプロセスが動いていれば Running
        public ServiceControllerStatus Status
        {
            get
            {
                InstalledService.Check(m_name);
                // Only Running or Stopped is reported here, never StartPending. Windows also
                // reports the pending states while a service starts or stops.
                return InstalledService.RunningPid() != 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
        }

        public void Dispose()
        {
        }
    }

    // インストールされたサービスの記録と、mono-service による開始・停止
    internal static class InstalledService
    {
        private const string c_name = "CyriNiaReport";
        private const string c_lock_file = "/tmp/CyriNiaReportService.lock";
        private const int c_sigterm = 15;

        [DllImport("libc")]
        private static extern int kill(int pid, int sig);

        // 他のサービスは Windows と同じく InvalidOperationException
        public static void Check(string name)
        {
            if (name != c_name)
            {
                throw new InvalidOperationException(string.Format("サービス {0} は見つかりません。", name));
            }
        }

        // 動いているサービスの PID (動いていなければ 0)
        public static int RunningPid()
        {
            int pid;
            if (File.Exists(c_lock_file) && int.TryParse(File.ReadAllText(c_lock_file).Trim(), out pid) && kill(pid, 0) == 0)
            {
                return pid;
            }
            return 0;
        }

        // README と同じく mono-service で開始し、ロックファイルができるまで待つ (動き出せば true)。
        // mono-service はロックファイルがあると開始しないので、止まったサービスが残したものは消す
        public static bool Start()
        {
            if (RunningPid() == 0)
            {
                File.Delete(c_lock_file);
            }
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CyriNiaReportService.exe");
            Process.Start(new ProcessStartInfo("mono-service", string.Format("-l:{0} \"{1}\"", c_lock_file, exe)) { UseShellExecute = false }).Dispose();
            return WaitFor(() => RunningPid() != 0);
        }

        // SIGTERM で停止し (mono-service が OnStop を呼ぶ)、プロセスが終わるまで待つ (止まれば true)
        public static bool Stop()
        {
            int pid = RunningPid();
            if (pid != 0)
            {
                kill(pid, c_sigterm);
                return WaitFor(() => kill(pid, 0) != 0);
            }
            return true;
        }

        // 最大 30 秒
        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(100);
            }
            return done();
        }
    }
}

namespace System.Management
{
    public class InvokeMethodOptions
    {
    }

    public class ManagementBaseObject : IDisposable
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        // 引数 (ChangeStartMode の StartMode) と戻り値 (ReturnValue)
        public object this[string name]
        {
            get { return m_values[name]; }
            set { m_values[name] = value; }
        }

        public void Dispose()
        {
        }
    }

    // パス Win32_Service.Name='…' のサービス
    public class ManagementObject : ManagementBaseObject
    {
        private readonly string m_name;

        public ManagementObject(string path)
        {
            m_name = path.Replace("Win32_Service.Name=", "").Trim('\'');
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // The object returned is empty whatever the method, and any name can be set on it. WMI
            // returns an object holding the method's declared parameters.
            return new ManagementBaseObject();
        }

        // ChangeStartMode: ここには OS 起動時の開始が無いので受け付けるだけ。
        // ReturnValue は Win32_Service と同じく 0 が成功、7 が時間切れ (Service Request Timeout)
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            ServiceProcess.InstalledService.Check(m_name);
            bool done = true;
            switch (methodName)
            {
                // Starting a service that is already running gives ReturnValue 0 here. RunningPid
                // finds the lock file's process alive, so the file is kept, and WaitFor succeeds
                // on its first check. Win32_Service returns 10 in that case.
                case "StartService":
                    done = ServiceProcess.InstalledService.Start();
                    break;
                case "StopService":
                    done = ServiceProcess.InstalledService.Stop();
                    break;
                case "ChangeStartMode":
                    break;
                default:
                    throw new InvalidOperationException(string.Format("メソッド {0} はありません。", methodName));
            }
            ManagementBaseObject result = new ManagementBaseObject();
            result["ReturnValue"] = done ? 0u : 7u;
            return result;
        }
    }
}
