/*
 * Lets the user start and stop the Windows service named by c_service_name through WMI, open the
 * settings dialogs, and watch the connection log in the list view. On load it records whether the
 * user is an administrator and fills the list, then CheckConnection reads the service status to
 * set the buttons and the lamp and to start or stop a polling thread that re-reads the log every 3
 * seconds. Each btnConnect click changes the service and then calls CheckConnection again. The
 * ListView helpers marshal themselves onto the UI thread because the polling thread also fills the
 * list. For administrators, a short-lived background thread keeps btnConnect disabled until the
 * service reaches its target state.
 */
using System;
using System.Windows.Forms;

using System.ServiceProcess;
using CyriNiaReportLib;

using System.Management;

using System.Threading;
using System.Security.Principal;

namespace CyriNiaReportConnect
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// The same name is used by ServiceController and by the WMI object path in
		/// ChangeServiceStartMode, so both refer to one service.
		/// </summary>
		private static readonly string c_service_name = "CyriNiaReport";
		/// <summary>
		/// Read from SharedData.SavePath by CheckConnectionLog, which runs on both the UI thread
		/// and the polling thread.
		/// </summary>
		private ConnectionLog m_connection_log = new ConnectionLog();
		/// <summary>
		/// Set only on load. It decides whether CheckConnection disables btnConnect and starts a
		/// wait thread.
		/// </summary>
		private bool m_admin_right;
		/// <summary>
		/// Checked by the CheckConnectionLogThread loop and reset to false before each new thread
		/// starts.
		/// </summary>
		private bool m_cnnct_log_thread_stop;
		private bool m_cnnct_log_thread_processing;
		/// <summary>
		/// Non-null while a polling thread exists, so start and stop can each act once.
		/// </summary>
		private Thread m_log_access_thread;

		public MainForm ()
		{
			InitializeComponent ();

			// Replaces the designer caption with the shared application caption.
			this.Text = Define.AppCaption;
		}

		private void MainForm_Load (object sender, EventArgs e)
		{
			// サービス起動＆停止は管理者権限以上が必要
			if (IsAdministrator() != true) {
				// CheckConnection changes Enabled only when m_admin_right is set, so for other
				// users the button stays disabled for the life of the form.
				btnConnect.Enabled = false;
			}
			else {
				m_admin_right = true;
			}

			// The log is loaded before CheckConnection so the list is filled even when the service
			// is stopped. Without force, the file is read only when CheckUpdateLog reports a
			// change.
			CheckConnectionLog();
			CheckConnection();
		}

		private void btnMailConf_Click (object sender, EventArgs e)
		{
			using (var dlg = new DlgConnectionConf ()) {
				dlg.ShowDialog(this);
			}
		}

		private void btnMemberConf_Click (object sender, EventArgs e)
		{
			var conf_data = new ConnectionConf ();

			// 通信設定データを読み込み
			var read_flag = conf_data.Read (SharedData.SavePath);
			// The member dialog needs DbConf from the saved connection settings, so it does not
			// open until those settings can be read.
			if (read_flag != true) {
				MessageBox.Show ("この設定を行うには通信設定データが必要です。\n先に通信設定を行ってください。", 
					Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			using (var dlg = new DlgMemberConf(conf_data.DbConf)) {
				dlg.ShowDialog(this);
			}
		}

		private void btnConnect_Click (object sender, EventArgs e)
		{
			// サービスの状態
			ServiceControllerStatus service_status = ServiceControllerStatus.Stopped;
			try {
				using (ServiceController cntrl = new ServiceController (c_service_name)) {
					// The status is read once. Any exception, for example when the service cannot
					// be found, is shown and the click ends without touching the service.
					service_status = cntrl.Status;
				}
			}
			catch (Exception err) {
				MessageBox.Show (err.Message, "サービス", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// サービスの状態に応じて、サービスの開始／停止
			if (service_status == ServiceControllerStatus.Running
				|| service_status == ServiceControllerStatus.StartPending) {

				// サービスは起動しているので、サービスをストップする
				try {
					// Stopping also sets the start mode to Manual, and starting sets it to
					// Automatic, so the mode stays in line with whether the service is running.
					ChangeServiceStartMode ("StopService", "Manual");
				}
				catch (InvalidOperationException err) {
					MessageBox.Show (err.Message, "サービスの停止 : InvalidOperationException", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch (System.ComponentModel.Win32Exception err) {
					MessageBox.Show (err.Message, "サービスの停止 : Win32Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else {
				// サービスは停止しているので、サービスをスタートする

				// 通信設定データは作られているか？
				if (ConnectionConf.ExistConfFile(SharedData.SavePath) != true) {
					// Starting is refused until the connection settings file exists.
					MessageBox.Show ("通信設定を行ってください。", 
						Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else {
					try {
						ChangeServiceStartMode ("StartService", "Automatic");
					}
					catch (InvalidOperationException err) {
						MessageBox.Show (err.Message, "サービスの開始 : InvalidOperationException", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					catch (System.ComponentModel.Win32Exception err) {
						MessageBox.Show (err.Message, "サービスの開始 : Win32Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}

			// Runs whatever the outcome. Because the service may still be pending, CheckConnection
			// takes over the disabling of btnConnect and the waiting.
			CheckConnection ();
		}

		private void btnUserIdAndNumber_Click (object sender, EventArgs e)
		{
			// ユーザID＆軽減税率登録番号の設定
			using (var dlg = new DlgUserIdAndNumConf ()) {
				dlg.ShowDialog (this);
			}
		}

		private void btnDisplaySetting_Click(object sender, EventArgs e)
		{
			var conf_data = new ConnectionConf ();

			// 通信設定データを読み込み
			var read_flag = conf_data.Read (SharedData.SavePath);
			if (read_flag != true) {
				MessageBox.Show ("この設定を行うには通信設定データが必要です。\n先に通信設定を行ってください。", 
					Define.MboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			using (var dlg = new DlgDisplaySetting(conf_data.DbConf)) {
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// exec_service is a Win32_Service method name such as StartService. A nonzero ReturnValue
		/// throws InvalidOperationException, which btnConnect_Click catches, and ChangeStartMode is
		/// then skipped. For example, StopService returning 0 leads on to setting the mode to
		/// Manual.
		/// </summary>
		private void ChangeServiceStartMode (string exec_service, string start_mode)
		{
			// サービスのオブジェクトを操作
			var service_obj_path = string.Format ("Win32_Service.Name='{0}'", c_service_name);
			using (var service = new ManagementObject (service_obj_path)) {
				// サービスのコール (戻り値 ReturnValue が 0 でなければ失敗)
				using (var result = service.InvokeMethod (exec_service, null, null)) {
					if (Convert.ToUInt32 (result ["ReturnValue"]) != 0) {
						throw new InvalidOperationException (string.Format ("{0} が失敗しました。(ReturnValue = {1})", exec_service, result ["ReturnValue"]));
					}
				}
				var args = service.GetMethodParameters ("ChangeStartMode");
				args ["StartMode"] = start_mode;
				service.InvokeMethod ("ChangeStartMode", args, null);
			}
		}

		private void CheckConnection ()
		{
			try {
				using (ServiceController sc = new ServiceController (c_service_name)) {
					// Only Running and StartPending count as connected. Every other status,
					// including StopPending, takes the disconnected branch.
					if (sc != null
						&& (sc.Status == ServiceControllerStatus.Running
						|| sc.Status == ServiceControllerStatus.StartPending)) {
						btnMailConf.Enabled = false;
						btnMemberConf.Enabled = false;
						btnDisplaySetting.Enabled = false;
						btnUserIdAndNumber.Enabled = false;
						lblConnectLamp.Text = "通信中";
						pboxLamp.Image = Properties.Resources.on_lamp16;
						btnConnect.Text = "通信終了(&X)";
						if (m_admin_right) {
							btnConnect.Enabled = false;
							// The button is disabled until this thread sees Running, so the
							// service cannot be toggled again mid-transition.
							Thread thread = new Thread(WaitUntilRunning);
							thread.IsBackground = true;
							thread.Start ();
						}

						// Safe to repeat, since StartConnectionLogThread does nothing while a
						// thread exists.
						StartConnectionLogThread();
					}
					else {
						btnMailConf.Enabled = true;
						btnMemberConf.Enabled = true;
						btnDisplaySetting.Enabled = true;
						btnUserIdAndNumber.Enabled = true;
						lblConnectLamp.Text = "通信無し";
						pboxLamp.Image = Properties.Resources.off_lamp16;
						btnConnect.Text = "通信開始(&S)";
						if (m_admin_right) {
							btnConnect.Enabled = false;
							Thread thread = new Thread(WaitUntilStopped);
							thread.IsBackground = true;
							thread.Start ();
						}

						// When no thread is running this does nothing, so the list is not reloaded
						// here.
						StopConnectionLogThread();
					}
				}
			}
			catch (Exception err) {
				// If the status cannot be read, the message is shown and the controls keep their
				// previous state.
				System.Windows.Forms.MessageBox.Show (err.Message, CyriNiaReportLib.Define.MboxCaption);
			}
		}

		private void WaitUntilRunning ()
		{
			ServiceSwitchPending (ServiceControllerStatus.Running);
		}

		private void WaitUntilStopped ()
		{
			ServiceSwitchPending (ServiceControllerStatus.Stopped);
		}

		private void ServiceSwitchPending (ServiceControllerStatus status)
		{
			var flag = false;
			// Polls every 500 ms and returns once the status equals the target, or once the form
			// is closed. A service that never reaches it keeps this background thread looping
			// while the form is open.
			do {
				// 500ミリ秒待つ
				Thread.Sleep (500);

				// 作動したかどうかの確認
				using (ServiceController controller = new ServiceController (c_service_name)) {
					// A new controller is created on each pass so that Status is read fresh rather
					// than taken from a cached value.
					flag = (controller.Status == status);
				}
			} while (flag != true && !IsDisposed);	// 作動するまでループ

			// サービス書き換えボタンを操作可能にする
			if (!IsDisposed) {
				// This runs on the background thread, so the call goes through BtnConnectEnabled,
				// which marshals it to the UI thread.
				BtnConnectEnabled (true);
			}
		}

		private void BtnConnectEnabled (bool flag)
		{
			// When called off the UI thread, the method calls itself again through Invoke, which
			// blocks until the UI thread has run it.
			if (btnConnect.InvokeRequired) {
				btnConnect.Invoke (new Action<bool>(BtnConnectEnabled), flag);
			}
			else {
				btnConnect.Enabled = flag;
			}
		}

		private void CheckConnectionLog()
		{
			CheckConnectionLog (false);
		}

		/// <summary>
		/// force_flg skips the update check. StopConnectionLogThread passes true to redraw the list
		/// after the thread ends.
		/// </summary>
		private void CheckConnectionLog(bool force_flg)
		{
			// タグでログが更新されたかチェック
			if (force_flg
				|| m_connection_log.CheckUpdateLog (CyriNiaReportLib.SharedData.SavePath) == true) {
				// ログの更新あり
				m_connection_log.Read (SharedData.SavePath);	// ログファイル読み込み
				// The list is reversed so the view shows the records in the opposite of their
				// stored order. It is reversed back afterwards so that m_connection_log keeps its
				// stored order.
				m_connection_log.LogList.Reverse ();	// ログの順序を逆に

				// リスト更新
				ListViewBeginUpdate ();	// 画面更新してるところに画面更新しようとするとエラー
				ListViewItemsClear ();
				foreach (var rcd in m_connection_log.LogList) {
					var item = new ListViewItem (rcd.Date.ToString ());
					item.SubItems.Add (rcd.Type);
					item.SubItems.Add (rcd.Address);
					item.SubItems.Add (rcd.Body);
					ListViewItemsAdd (item);
				}
				// The columns are sized to their contents once all rows are in.
				ListViewColumnWidth ();
				ListViewEndUpdate ();
				m_connection_log.LogList.Reverse ();	// ログの順序を元に

				ListViewInvalidate ();
			}
		}

		private void ListViewColumnWidth ()
		{
			if (listView.InvokeRequired)
			{
				// メインスレッドでない場合は、メインスレッドで実行されるようにする
				listView.Invoke (new Action(ListViewColumnWidth));
				return;
			}

			// メインスレッドでの処理
			if (listView.Items.Count > 0) {
				// Setting Width to -1 sizes each column to its longest item. This is skipped on an
				// empty list, so the designer widths stay.
				foreach (ColumnHeader col in listView.Columns) {
					// 幅の調整
					col.Width = -1;
				}
			}
		}

		/// <summary>
		/// Each ListView helper follows the same pattern: off the UI thread it invokes itself there
		/// and returns. A null item is ignored.
		/// </summary>
		private void ListViewItemsAdd (ListViewItem item)
		{
			if (listView.InvokeRequired)
			{
				// メインスレッドでない場合は、メインスレッドで実行されるようにする
				listView.Invoke (new Action<ListViewItem>(ListViewItemsAdd), item);
				return;
			}

			// メインスレッドでの処理
			if (item != null) {
				listView.Items.Add (item);
			}
		}

		private void ListViewItemsClear ()
		{
			if (listView.InvokeRequired)
			{
				// メインスレッドでない場合は、メインスレッドで実行されるようにする
				listView.Invoke (new Action(ListViewItemsClear));
				return;
			}

			// メインスレッドでの処理
			listView.Items.Clear ();
		}

		private void ListViewInvalidate ()
		{
			if(listView.InvokeRequired)
			{
				// メインスレッドでない場合は、メインスレッドで実行されるようにする
				listView.Invoke(new Action(ListViewInvalidate));
				return;
			}
			
			// メインスレッドでの処理
			listView.Invalidate();
		}

		private void ListViewBeginUpdate ()
		{
			if (listView.InvokeRequired)
			{
				// メインスレッドでない場合は、メインスレッドで実行されるようにする
				listView.Invoke (new Action(ListViewBeginUpdate));
				return;
			}

			// メインスレッドでの処理
			listView.BeginUpdate ();
		}

		private void ListViewEndUpdate ()
		{
			if (listView.InvokeRequired)
			{
				// メインスレッドでない場合は、メインスレッドで実行されるようにする
				listView.Invoke (new Action(ListViewEndUpdate));
				return;
			}

			// メインスレッドでの処理
			listView.EndUpdate ();
		}

		private bool IsAdministrator()
		{
			// Checks the current token for the Administrators role. Under UAC, a process that is
			// not elevated gets false.
			WindowsIdentity id = WindowsIdentity.GetCurrent();
			WindowsPrincipal pr = new WindowsPrincipal(id);

			// Administratorsグループに属しているか
			return pr.IsInRole(WindowsBuiltInRole.Administrator);
		}

		private void MainForm_FormClosing (object sender, FormClosingEventArgs e)
		{
			// Stops the polling thread before the form goes away, so the thread no longer calls
			// into the list view.
			StopConnectionLogThread ();
		}

		private void StartConnectionLogThread ()
		{
			if (m_log_access_thread == null) {
				// フラグは停止に
				m_cnnct_log_thread_stop = false;
				m_cnnct_log_thread_processing = false;

				m_log_access_thread = new Thread (CheckConnectionLogThread);
				// This is not a background thread, so it has to be stopped, which FormClosing
				// does, or it would keep the process alive.
				m_log_access_thread.Start ();
			}
		}

		private void StopConnectionLogThread ()
		{
			if (m_log_access_thread != null) {
				// Abort can land between ListViewBeginUpdate and ListViewEndUpdate in the polling
				// thread, so once the thread has ended the next line closes any update that was
				// left open.
				m_log_access_thread.Abort ();
				m_log_access_thread.Join ();
				ListViewEndUpdate ();

				// A forced reload redraws the full list in case the abort left it half filled
				// after ListViewItemsClear.
				CheckConnectionLog (true);	// ログの再表示

				// Cleared so that StartConnectionLogThread can create a new thread later.
				m_log_access_thread = null;
			}
		}

		private void CheckConnectionLogThread ()
		{
			// 3秒ごとにメールログの表示を更新する
			while (m_cnnct_log_thread_stop != true) {
				// The thread sleeps before its first check, so the first refresh comes 3 seconds
				// after it starts. The form load has already filled the list.
				Thread.Sleep (3000);

				// 処理中（処理開始と処理終了に挟まれている間のサスペンド時に色々と困るので、フラグをチェック）
				m_cnnct_log_thread_processing = true;

				// メールログの表示を更新
				CheckConnectionLog ();

				m_cnnct_log_thread_processing = false;
			}
		}
	}
}
