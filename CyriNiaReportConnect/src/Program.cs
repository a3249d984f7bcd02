/*
 * Sets the shared directory path, then runs the connection app. While settings are saved, a
 * system-wide named mutex is held, and each Forbid call must be paired with a Permit call on the
 * same thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using CyriNiaReportLib;

namespace CyriNiaReportConnect
{
	static class Program
	{
		// 設定の保存中に常駐プログラムから強制終了されないよう、保存の間だけ持つミューテックス
		private static readonly string c_save_mutex_name = "CyriNiaReportConnectSaving";
		private static Mutex m_save_mutex;

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main ()
		{
			SharedData.InitDirectoryPath ();

			Application.EnableVisualStyles ();
			Application.SetCompatibleTextRenderingDefault (false);
			Application.Run (new MainForm ());
		}

		public static void ForbidKillByResidentProgram ()
		{
			m_save_mutex = new Mutex (false, c_save_mutex_name);
			// Blocks until any other holder releases the mutex; only this thread can release it
			// afterwards.
			m_save_mutex.WaitOne ();
		}

		public static void PermitKillByResidentProgram ()
		{
			m_save_mutex.ReleaseMutex ();
			m_save_mutex.Close ();
			m_save_mutex = null;
		}
	}
}
