/*
 * Runs the application as a tray icon: it starts logging, builds the notify icon and its context
 * menu, loads the camera list from the registry, and starts the PDA and camera managers before
 * creating the status form. Status changes from the camera manager are packed into a posted window
 * message by SendUpdateMgrStatus. UpdateMgrStatus applies a status to the menu, the icon and the
 * form. The field statusForm is shared with thread-pool workers and logger events, so those paths
 * read it under formlock. Shutdown first stops the managers on the calling thread; ExitThreadCore
 * then removes the form, the message window, the icon and finally the logging.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Security.Principal;
using System.Diagnostics;
using System.IO;
using qualelia.CaptureCAM.Config;
using qualelia.CaptureCAM.HMI.PDA;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;
using qualelia.Logging.Loggers;
using qualelia.Logging.EventFormatters;
using qualelia.Utility;
using qualelia.CaptureCAM.HMI.ViewModel;

namespace qualelia.CaptureCAM.HMI
{
	public class StatusContext : ApplicationContext
	{
		//Basic to make ourselves only run once
		public const string AppName = "garreNix-ScreenCam";

		/// <summary>
		/// AddCamera starts its search for a free data port here and counts upward.
		/// </summary>
		private const int basePort = 9700;

		//encapsulate this in a seperate window
		private StatusMessageWindow statusMsgWnd;

		//Components
		private System.ComponentModel.Container components;
		private NotifyIcon notifyIcon;
		private ToolStripMenuItem menuStart;
		private ToolStripMenuItem menuStop;
		private ContextMenuStrip contextMenu;
		private StatusForm statusForm= null;

		//logger
		private List<LogEntry> logEntries;

		//data
		private CHMICamManager manager;

		//PDA
		private PdaComm pdaManager;

		public BindingList<HMICameraInfo> Cameras { get { return manager.Cameras; } }
		public bool HasCameras { get { return manager.Cameras.Count > 0; } }
		public ManagerStatus ManagerStatus { get { return manager.Status; } }

		public StatusContext(bool bShowForm, bool bToggleAutoStart, string sEncryptedPassword)
		{
			// first start the logging
			StartLogging();
			// Logging is started before anything else so that this version line and any failure
			// during construction are recorded.
			qualeliaLogger.LogFormat(Level.Info, "{0} v{1}", AppName, CHMICamInfo.GetVersionString());

			// create the status message window
			statusMsgWnd = new StatusMessageWindow(this);
			// The hidden window gets a real handle here; it is the owner passed to the error
			// message boxes in ToggleAutoStart.
			statusMsgWnd.CreateHandle(new CreateParams());

			//Basic Init
			components = new System.ComponentModel.Container();

			// Adding the icon to components means the components.Dispose call in Dispose also
			// disposes it.
			notifyIcon = new NotifyIcon(components);
			//updates that notifyicon, don't worry about the call order.
			UpdateNotifyIcon(Properties.Resources.Loading, StoppedNotifyIcon);
			//Setup ContextMenu
			contextMenu = new ContextMenuStrip();
			menuStart = new ToolStripMenuItem(Properties.Resources.Start, null, new EventHandler(OnContextStartClick));
			menuStop = new ToolStripMenuItem(Properties.Resources.Stop, null, new EventHandler(OnContextStopClick));

			contextMenu.Items.Add(new ToolStripMenuItem(Properties.Resources.Status, null, new EventHandler(OnContextStatusClick)));
			contextMenu.Items.Add(new ToolStripSeparator());
			contextMenu.Items.Add(menuStart);
			contextMenu.Items.Add(menuStop);
			contextMenu.Items.Add(new ToolStripSeparator());
			contextMenu.Items.Add(new ToolStripMenuItem(Properties.Resources.Exit, null, new EventHandler(OnContextExitClick)));

			notifyIcon.ContextMenuStrip = contextMenu;
			notifyIcon.DoubleClick += new EventHandler(OnIconDoubleClick);
			notifyIcon.Visible = true;

			// create the manager
			manager = CHMICamManager.Instance;
			// The handler can be raised on manager threads, so it only posts a message instead of
			// touching controls.
			manager.NotifyChange += OnStatusChanged;

			// create the PDA Manager
			pdaManager = PdaComm.Instance;
			List<HMICameraInfo> captureInfo;
			RegistryHelper.LoadFromRegistry(out captureInfo);
			// One default camera is created and saved only when nothing is stored and this is the
			// first run; otherwise the stored list is applied on a pool thread, which may finish
			// after StartManagers below.
			if (captureInfo.Count == 0 && RegistryHelper.IsFirstRun())
			{
				AddCamera();
				ApplyCameras();
			}
			else
			{
				ApplyCaptureInfo(captureInfo);
			}
			StartManagers();
			if (bToggleAutoStart)
				ToggleAutoStart(Crypt.Decrypt(sEncryptedPassword));

			// The form is created after the capture info is queued, so the worker may find
			// statusForm still null; it checks for that.
			statusForm = new StatusForm(this);
			statusForm.Resize += OnStatusFormResize;
			statusForm.FormClosing += OnStatusFormClosing;
			if (bShowForm)
			{
				ShowForm();
			}
		}

		void OnStatusChanged(object sender, NotifyChangeEventArgs e)
		{
			SendUpdateMgrStatus(e.Status, e.UpdateCameraInfoes);
		}

		public List<HMICameraInfo> GetCameras()
		{
			return manager.GetCameras();
		}
		
		/// <summary>
		/// The handler is removed in both cases, while the components and the manager are cleaned
		/// up only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			manager.NotifyChange -= OnStatusChanged;
			if (disposing)
			{
				if (components != null) components.Dispose();
				components = null;
				manager?.CleanUp();
			}
		}

		protected override void ExitThreadCore()
		{
			lock (formlock)
			{
				if (statusForm != null)
				{
					// The handlers are detached before closing; otherwise OnStatusFormClosing
					// would cancel the close and only minimise the form.
					statusForm.FormClosing -= OnStatusFormClosing;
					statusForm.Resize -= OnStatusFormResize;
					statusForm.SafeClose();
					statusForm = null;
				}
			}
			if (statusMsgWnd != null)
			{
				statusMsgWnd.DestroyHandle();
				statusMsgWnd = null;
			}
			notifyIcon.Visible = false;
			// Logging is closed last so that the teardown steps above can still write to it.
			StopLogging();
			base.ExitThreadCore();
		}

		#region Auto_Start

		public static bool IsRunAsAdmin
		{
			get
			{
				//currently only registry write access is relevant
				if (Environment.OSVersion.Version.Major < 6) return true;
				// Versions below 6 return true without any check; newer ones require membership of
				// the built-in Administrators role.
				return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
			}
		}

		public bool ToggleAutoStart(string userPassword)
		{
			// The new state is always the inverse of the value currently stored in the registry.
			var oldstate = RegistryHelper.GetAutoStart();
			if (IsRunAsAdmin)
			{
				if (!RegistryHelper.SetAutoStart(!oldstate))
				{
					MessageBox.Show(
						statusMsgWnd,
						Properties.Resources.ErrorRegAccess,
						Properties.Resources.Error,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error
					);
					return false;
				}
				else if (userPassword != null)
				{
					// The password is stored only after the autostart write succeeded and only
					// when one was given.
					RegistryHelper.SetPassword(userPassword);
				}
			}
			else
			{
				// Without elevation the program relaunches itself with the runas verb and
				// /toggle_auto, so the elevated instance performs the toggle in its constructor;
				// this instance exits once the launch succeeds.
				ProcessStartInfo procinfo = new ProcessStartInfo
				{
					UseShellExecute  = true,
					ErrorDialog      = true,
					WorkingDirectory  = Path.GetDirectoryName(Application.ExecutablePath),
					FileName         = Application.ExecutablePath,
					Arguments        = " /show /toggle_auto"
				};
				// The language switch is forwarded only when a language was chosen.
				if (Program.SelectedLanguage != "")
					procinfo.Arguments += " /lang:" + Program.SelectedLanguage;

				if (!String.IsNullOrEmpty(userPassword))
					procinfo.Arguments += " /pwd:" + Crypt.Encrypt(userPassword);
				procinfo.Verb = "runas";
				try
				{
					Process.Start(procinfo);
					ExitApplication();
				}
				catch
				{
					MessageBox.Show(
						statusMsgWnd,
						Properties.Resources.UACText,
						Properties.Resources.UACCaption,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error
					);
					return false;
				}
			}
			return true;
		}
		#endregion

		#region Logging
		public List<LogEntry> LogData { get { return logEntries; } }

		private void StartLogging()
		{
			// Both the file logger and the backup call use the same log path, which is built from
			// the log folder and AppName.
			string folderOfLogs = ClientPath.GetAbsolutePath("log");
			string logFullPath = Path.Combine(folderOfLogs, $"{AppName}.txt");

			//IF the Log-folder doesn't exist we're screwed anyway. This is guaranteed by ResourceManager.cs
			try
			{
				// Existing logs are backed up before the new file logger opens the path; any
				// failure here is ignored and logging still starts.
				FileBackup.Backup(logFullPath, folderOfLogs, AppName, 10, 20);
			}
			catch  //Should not happen since we can't access the logfile we are in deep shit?
			{
			}

			//Create the Logging Grid, used to make our statusviewer
			GridLogger glogger = new GridLogger(50);
			glogger.EventFormatter = new PatternEventFormatter("{ts} [{ln}][{ti}:{tn}] {msg}");
			glogger.IsBufferingEnabled = false;
			glogger.IsContextEnabled = true;
			glogger.Level = Level.All;

			// When the file logger cannot be created, only the grid logger is used.
			FileLogger flogger = null;
			try
			{
				//Make a FileLogger that logs to logFileName or the current directory.
				flogger = Logger.CreateFileLogger(logFullPath, "{ts} [{ln}][{ti}:{tn}] {msg}");

				//KEEP CONFIG BELOW SEPERATED, SINCE IT'S A DIFFERENT PART OF THE FILE.
				//TIMING SHOULD BE CALLED "TS" IF YOU FIND OTHER VALUES, we've changed it to work with our FileBackupScheme.
				flogger.DailyString = string.Format("{0} v{1}\r\n", AppName, CHMICamInfo.GetVersionString());

				flogger.IsBufferingEnabled = true;
				flogger.AutoFlushInterval = 1000;
				flogger.IsContextEnabled = true;
				flogger.Level = Level.Debug;
			}
			catch
			{
				flogger = null;
			}

			//Create a composite of our two loggers
			Logger logger;
			// The composite sends every entry to both the grid and the file, each with its own
			// level filter: All for the grid and Debug for the file.
			if (flogger != null)
				logger = Logger.CreateCompositeLogger(glogger, flogger);
			else
				logger = glogger;
			logger.IsBufferingEnabled = false;
			logger.BufferSize = 1000;
			logger.Level = Level.All;
			qualeliaLogger.Logger = logger;
			try
			{
				if (qualeliaLogger.Logger != null)
					qualeliaLogger.Logger.Open();
			}
			catch (Exception)
			{
				// If Open throws, the global logger is cleared, and the grid entries then receive
				// nothing further.
				qualeliaLogger.Logger = null;
			}

			// LogData hands out the grid logger's own list rather than a copy, so it grows as
			// entries arrive.
			logEntries = glogger.Entries;
			glogger.ItemAdded += OnLogEntryAdded;
		}

		private void OnLogEntryAdded(object sender, EventArgs e)
		{
			// The event can come from any logging thread, so it only queues a refresh request, and
			// the lock keeps ExitThreadCore from nulling statusForm in the meantime.
			lock (formlock)
			{
				if (statusForm != null)
				{
					statusForm.RegisterRequest(StatusForm.FormRequest.RefreshLogGrid);
				}
			}
		}

		private void StopLogging()
		{
			if (qualeliaLogger.Logger != null)
			{
				qualeliaLogger.Logger.Close();
				qualeliaLogger.Logger = null;
			}
		}
		#endregion

		#region Form_Management

		/// <summary>
		/// formlock guards every access to statusForm made from pool threads, logger events and
		/// teardown.
		/// </summary>
		private object formlock = new object();
		public void ShowForm()
		{
			try
			{
				lock (formlock)
				{
					// The form is brought back from the minimised, hidden state that
					// OnStatusFormResize put it in.
					if (statusForm != null)
					{
						statusForm.WindowState = FormWindowState.Normal;
						if (manager != null)
						{
							statusForm.UpdateStatus(manager.Status);
						}
						//Otherwise it doesn't appear in the taskbar
						statusForm.ShowInTaskbar = true;
						statusForm.Visible = true;
						statusForm.Activate();
					}
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(ex);
			}
		}

		private void OnStatusFormClosing (object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Closing a visible form only minimises it, which in turn hides it to the tray; the
			// close proceeds only if the form is already minimised.
			if (statusForm.WindowState != FormWindowState.Minimized)
			{
				statusForm.WindowState = FormWindowState.Minimized;
				e.Cancel = true;
			}
		}

		private void OnStatusFormResize(object sender, EventArgs e)
		{
			//When Minimized, remove from taskbar, and hide
			if (statusForm.WindowState == FormWindowState.Minimized)
			{
				statusForm.ShowInTaskbar = false;
				statusForm.Visible = false;
			}
		}
		#endregion

		#region Notify_Handling
		private void OnContextStatusClick(object sender, EventArgs e)
		{
			ShowForm();
		}

		private void OnContextStartClick(object sender, EventArgs e)
		{
			statusForm?.Start();
		}
		private void OnContextStopClick(object sender, EventArgs e)
		{
			statusForm?.Stop();
		}

		private void OnContextExitClick(object sender, EventArgs e)
		{
			// Exit goes ahead only when the login check succeeds.
			if (StatusForm.Login())
			{
				ExitApplication();
			}
		}

		private void UpdateContextMenu(ManagerStatus status)
		{
			if (contextMenu.InvokeRequired)
			{
				// Invoke blocks until the menu's UI thread has run the update, then this call
				// returns.
				contextMenu.Invoke(new Action<ManagerStatus>(UpdateContextMenu), status);
				return;
			}
			// Stopping enables neither item; Stop is allowed while Waiting, Recording or in Error.
			menuStart.Enabled = (status == ManagerStatus.Stopped);
			menuStop.Enabled = (status == ManagerStatus.Waiting) || (status == ManagerStatus.Recording) || (status == ManagerStatus.Error);
		}

		private void OnIconDoubleClick(object sender, EventArgs e)
		{
			ShowForm();
		}

		#endregion

		#region Manager_management

		public bool StartManagers()
		{
			//Start the PDA Comm class if activated
			if (RegistryHelper.GetEnablePda())
			{
				// A PDA start failure is only logged and does not change the result returned.
				if (!pdaManager.Start())
				{
					qualeliaLogger.Log(Level.Exception, Properties.Resources.ErrorPdaCommStartFailed);
				}
			}
			//Do not fix PWD w/ password here since there might be none set
			var portnr = RegistryHelper.GetPortNr();
			var serverpwd = RegistryHelper.GetPassword();
			// The result reflects only whether the camera manager initialised with the port and
			// password read from the registry.
			bool result = manager.Initialize(portnr, serverpwd);
			if (result)
			{
				qualeliaLogger.Log(Properties.Resources.LogStarted);
				return result;
			}
			qualeliaLogger.Log(Level.Exception, Properties.Resources.ErrorWCFStartFailed);
			return result;
		}

		public void StopManagers(bool bFull, bool bAsync)
		{
			if (bAsync)
				ThreadPool.QueueUserWorkItem(WorkerStopManager, bFull);
			else
				WorkerStopManager(bFull);
		}

		private void WorkerStopManager(object state)
		{
			pdaManager.Stop();
			manager.Deinitialize((bool)state);
			qualeliaLogger.Log(Properties.Resources.LogStopped);
		}

		public void RemoveCamId(int id)
		{
			// The list returned by the manager after the removal is what gets saved.
			RegistryHelper.SaveToRegistry(manager.RemoveCamera(id));
		}

		public void ApplyCaptureInfo(List<HMICameraInfo> newConfig)
		{
			ThreadPool.QueueUserWorkItem(WorkerApplyCaptureInfo, newConfig);
		}

		//Adds a camera and directly applies the changes
		//use this function to preserve id's and prevent creation of duplicates
		public int AddCamera()
		{
			// The result is the lowest free port from basePort upward; for example, cameras on
			// 9700 and 9701 give 9702.
			int mportnr = basePort;
			var setports = new HashSet<int>();

			var cameras = GetCameras();
			foreach (var cam in cameras)
			{
				setports.Add(cam.DataPort);
			}
			// HashSet.Add returns false while the port is already taken, which moves the search on
			// by one.
			while (!setports.Add(mportnr))
			{
				mportnr++;
				if (mportnr > UInt16.MaxValue)
				{
					// Past 65535 the search gives up and falls back to basePort even though that
					// port is in use.
					mportnr = basePort;
					break;
				}
			}
			// The name number is the camera count plus one, so adding to two cameras formats the
			// name with 3.
			return manager.AddCamera(string.Format(Properties.Resources.ScreenCam, cameras.Count + 1), mportnr);
		}

		public void ApplyCameras()
		{
			//Guaranteed that the cameraID exists only once
			RegistryHelper.SaveToRegistry(manager.ApplyCameras());
		}

		private void WorkerApplyCaptureInfo(object state)
		{
			// Anything other than a camera list is ignored.
			var newConfig = state as List<HMICameraInfo>;
			if (newConfig == null) return;
			// The new list is saved before the manager is reconfigured.
			RegistryHelper.SaveToRegistry(newConfig);

			manager.ConfigureCameras(
				newConfig,
				RegistryHelper.GetDisableAero(),
				AddCamToDataSource
			);
			lock (formlock)
			{
				// The wait cursor is cleared only after ConfigureCameras has returned.
				statusForm?.RegisterRequest(StatusForm.FormRequest.DisableWaitCursor);
			}
		}

		private void AddCamToDataSource(BindingList<HMICameraInfo> ds, HMICameraInfo cam)
		{
			lock (formlock)
			{
				if (statusForm != null && statusForm.IsHandleCreated)
				{
					// With the form's window present, the list is changed on the form's thread because it
					// is data-bound; BeginInvoke avoids blocking while formlock is held. A form that was
					// never shown has no window to invoke on.
					statusForm.BeginInvoke(new Action<BindingList<HMICameraInfo>, HMICameraInfo>(
						(lst, inf) => { lst.Add(inf); }), ds, cam);
				}
				else
				{
					// Without a window handle the list is changed directly on the calling pool
					// thread.
					ds.Add(cam);
				}
			}
		}

		public void OnDisplayChange()
		{
			manager.OnDisplayChange();
		}

		public void ChangeAdminPassword(string newPassword)
		{
			manager.ChangeAdminPassword(newPassword);
		}

		#endregion

		public void ExitApplication()
		{
			pdaManager.Stop();
			// The stop runs on this thread, so the managers are shut down before ExitThread closes
			// the logging and the process ends. pdaManager.Stop is also called again inside it.
			StopManagers(true, false);
			ExitThread();
		}

		#region Update_Manager_Status

		public void UpdateMgrStatus(int iStatus, bool refreshDataGrid)
		{
			// iStatus is the integer form of ManagerStatus, as carried in the posted message.
			var newStatus = (ManagerStatus)iStatus;
			UpdateContextMenu(newStatus);
			UpdateIcon(newStatus);
			// The form is used here without formlock, unlike the worker paths.
			if (statusForm != null)
			{
				statusForm.UpdateStatus(newStatus);
				if (refreshDataGrid)
					statusForm.RegisterRequest(StatusForm.FormRequest.RefreshCamGrid);
			}
		}

		private void UpdateIcon(ManagerStatus status)
		{
			// Any status not listed leaves the icon and its text unchanged.
			switch (status)
			{
			case ManagerStatus.Stopped:
				UpdateNotifyIcon(Properties.Resources.Stopped, StoppedNotifyIcon);
				break;
			case ManagerStatus.Waiting:
				UpdateNotifyIcon(Properties.Resources.Waiting, RunningNotifyIcon);
				break;
			case ManagerStatus.Recording:
				UpdateNotifyIcon(Properties.Resources.Recording, RunningNotifyIcon);
				break;
			case ManagerStatus.Stopping:
				UpdateNotifyIcon(Properties.Resources.Stopping, StoppedNotifyIcon);
				break;
			case ManagerStatus.Error:
				UpdateNotifyIcon(Properties.Resources.Error, ErrorNotifyIcon);
				break;
			}
		}

		private void UpdateNotifyIcon(string text, Icon icon)
		{
			// The tooltip always starts with AppName, followed by the state text.
			notifyIcon.Text = AppName + ": " + text;
			notifyIcon.Icon = icon;
		}

		#endregion
		#region Update_WindowMgr_Status

		public bool AvoidFlickering
		{
			get { return _avoidFlickering; }
			// The manager is told only when the value actually changes, so the initial true is
			// never pushed to it by this setter.
			set
			{
				if (_avoidFlickering != value)
				{
					_avoidFlickering = value;
					manager.UpdateRastorOperationCode(value);
				}
			}
		}

		private bool _avoidFlickering = true;
		public const string AvoidFlickeringPropName = "AvoidFlickering";

		#endregion
		#region Static Gui handling
		/// <summary>
		/// Sends an update to the Main GUI thread.
		/// Total message is formatted like:
		///     [updateCamera bool][](empty byte)[ManagerStatus Int32]
		/// </summary>
		/// <param name="status"></param>
		/// <param name="bRefresh"></param>
		public static void SendUpdateMgrStatus(ManagerStatus status, bool bRefresh)
		{
			// The status goes into bits 16 and up and the refresh flag into bit 0; for example,
			// status 2 with refresh gives (2 << 16) | 1 = 131073. Posting returns at once and lets
			// the window's own thread handle the update.
			IntPtr lparam = new IntPtr(((int)status << 16) | (bRefresh ? 1 : 0));
			Messager.PostMessage(
				StatusMessageWindow.WM_HWND,
				StatusMessageWindow.WM_UPDATE_MGR_STATUS,
				IntPtr.Zero,
				lparam
			);
		}

		//Get the Icons, ugly resizing to create better icon images due to this known bug.
		//References
		//http://stackoverflow.com/questions/6297356/get-the-system-tray-icon-size
		//http://www.codeproject.com/Articles/2532/Obtaining-and-managing-window-handles#icons
		internal static System.Drawing.Icon RunningIcon = Properties.Resources.garrenix_screencam_start;
		/// <summary>
		/// The tray copies are rebuilt at SystemInformation.SmallIconSize, while the original icons
		/// stay available as internal fields.
		/// </summary>
		static Icon RunningNotifyIcon = new Icon(RunningIcon, SystemInformation.SmallIconSize);
		internal static System.Drawing.Icon StoppedIcon = Properties.Resources.garrenix_screencam_stop;
		static Icon StoppedNotifyIcon = new Icon(StoppedIcon, SystemInformation.SmallIconSize);
		internal static System.Drawing.Icon ErrorIcon = Properties.Resources.garrenix_screencam_dc;
		static Icon ErrorNotifyIcon = new Icon(ErrorIcon, SystemInformation.SmallIconSize);
		#endregion
	}
}
