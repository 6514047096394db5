/*
 * Runs the HMI's main window. It has a status panel with Start and Stop, an editable camera grid,
 * the PDA connection settings with live connection statistics, an event log grid and a security
 * tab. The constructor loads the stored settings from RegistryHelper while bIgnoreCheckChanged
 * holds back the check box handlers, then binds the grids to lists owned by the StatusContext
 * passed in. Other threads report state in two ways: UpdateStatus marshals onto the UI thread with
 * Invoke, and RegisterRequest queues requests that a 500 ms timer applies under requestLock. The
 * SecurityMode property turns editing on or off, and Login guards Start, Stop and the switches
 * back to configurable while the form is read-only. diagTimer refreshes the camera grid only while
 * the status is Running, and connTimer merges PdaComm statistics into the PDA grid.
 */
using DevExpress.XtraEditors.Controls;
using qualelia.CaptureCAM.Communication;
using qualelia.CaptureCAM.HMI.PDA;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.CaptureCAM.HMI
{
    /// <summary>
    /// The main form of the HMI.
    /// </summary>
    public class StatusForm : BaseQualeliaDxForm
    {
        /// <summary>
        /// Admin user name.
        /// </summary>
        private const string AdminUserName = "admin";

        /// <summary>
        /// Default admin password.
        /// </summary>
        private const string DefaultAdminPwd = "";

        /// <summary>
        /// Ignore checked changed events of the check boxes and radio buttons.
        /// </summary>
        private bool bIgnoreCheckChanged;
        
        /// <summary>
        /// reference back to main app
        /// </summary>
        private readonly StatusContext parent;
        
        /// <summary>
        /// Log level icon images.
        /// </summary>
        private Image[] logLevelImages;

        /// <summary>
        /// Log entries display cache.
        /// </summary>
        private List<LogEntry> logData;
        
        /// <summary>
        /// HMI camera manager status.
        /// </summary>
        private ManagerStatus hmiMgrStatus;
         
        /// <summary>
        /// Restart timer after applying data.
        /// </summary>
        private bool bRestartTimer;

        /// <summary>
        /// Normal fonts for a camera cell grid.
        /// </summary>
        private static Font NormalCellFont = new Font("Tahoma", 8.25f);
        /// <summary>
        /// Chosen by viewCameras_RowCellStyle for an applied camera that is not active but has
        /// unsaved edits; the italic style is what marks the row as dirty.
        /// </summary>
        private static Font NormalDirtyCellFont = new Font("Tahoma", 8.25f, FontStyle.Italic);
        /// <summary>
        /// Bold marks an applied camera that is active; viewCameras_RowCellStyle pairs it with a
        /// green foreground.
        /// </summary>
        private static Font RecordingCellFont = new Font("Tahoma", 8.25f, FontStyle.Bold);
        /// <summary>
        /// Used when an applied camera is both active and dirty, so bold and italic are combined.
        /// </summary>
        private static Font RecordingDirtyCellFont = new Font("Tahoma", 8.25f, FontStyle.Bold | FontStyle.Italic);
        /// <summary>
        /// Smaller italic font for a camera that is not applied yet. viewCameras_CustomRowCellEdit
        /// also gives it to the open editor, so the look does not change while the cell is being
        /// edited.
        /// </summary>
        private static Font NotAppliedCellFont = new Font("Tahoma", 7.5f, FontStyle.Italic);

        /// <summary>
        /// layout item height for avoid flickering options.
        /// </summary>
        private int layoutAvFlashHeight;

        /// <summary>
        /// Grid control is in edit mode.
        /// </summary>
        private bool bInEditMode;

        /// <summary>
        /// Indicates whether the form was disposed (used on timer tick)
        /// </summary>
        private bool bDisposed;

        /// <summary>
        /// Indicates whether there are requests (used on timer tick)
        /// </summary>
        private bool bHasRequests;

        /// <summary>
        /// Timer for the form to handle requests
        /// </summary>
        private Timer tmrRequestTimer;

        /// <summary>
        /// Requests for the form
        /// </summary>
        private List<FormRequest> _requests = new List<FormRequest>();

        /// <summary>
        /// Lock for handling requests
        /// </summary>
        private object requestLock = new object();

        /// <summary>
        /// Current security mode.
        /// </summary>
        private HmiSecurityMode securityMode;

        /// <summary>
        /// Enumate possible requests from other threads
        /// </summary>
        public enum FormRequest
        {
            /// <summary>
            /// TmrRequestTimer_Tick handles it by calling RefreshDataSource on the log grid, so
            /// entries that other threads appended to the shared log list become visible.
            /// </summary>
            RefreshLogGrid,
            /// <summary>
            /// Handled by refreshing the camera grid from parent.Cameras on the UI thread.
            /// </summary>
            RefreshCamGrid,
            /// <summary>
            /// Restores the default cursor, which OnApplyClick and the Shutdown status both set to
            /// the wait cursor.
            /// </summary>
            DisableWaitCursor
        }

        /// <summary>
        /// Rows are added and removed only through blPdaConns, which wraps this same list, so
        /// OnConnTimerTick can read this list directly as the set of rows currently on screen.
        /// </summary>
        private List<PdaConnStats> pdaConns;
        /// <summary>
        /// Bound to gridPdaConnections, so changes made through it reach the grid. AddNew creates a
        /// PdaConnStats with its parameterless constructor and appends it to pdaConns.
        /// </summary>
        private BindingList<PdaConnStats> blPdaConns;

        /// <summary>
        /// diagTimer and connTimer are created with this container, so components.Dispose in the
        /// Dispose override releases both of them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The pages are shown in the order General, PDA, Log, Security, which differs from the
        /// order they are added as controls; its SelectedPageChanged event shows or hides the
        /// flicker option.
        /// </summary>
        private DevExpress.XtraBars.Navigation.TabPane tabControlMain;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabGeneral;
        private DevExpress.XtraEditors.GroupControl gbCameraList;
        /// <summary>
        /// Bound to parent.Cameras in the constructor; TmrRequestTimer_Tick and OnDiagTimerTick
        /// both refresh it.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridCameras;
        private DevExpress.XtraEditors.GroupControl gbStatus;
        /// <summary>
        /// UpdateStatus sets its text and background colour together for every status, for example
        /// red for Stopped and lime green for Running.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl lbServiceStatus;
        /// <summary>
        /// Accepts whole numbers from 1 to 65535. Start writes its value to the registry, and
        /// read-only mode disables it.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit numPortNr;
        /// <summary>
        /// Enabled only in the Initialized, Running and Failed states, as set by UpdateStatus.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnStop;
        /// <summary>
        /// Enabled only in the Stopped state; during Shutdown both buttons are disabled.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnStart;
        private DevExpress.XtraEditors.LabelControl lbPort;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabLog;
        /// <summary>
        /// Bound to the log list shared with parent; the view sorts it by timestamp, newest first.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridLog;
        private DevExpress.XtraGrid.Views.Grid.GridView viewLog;
        /// <summary>
        /// Bound to the entry's Type, but gridLogger_CustomDrawCell paints an icon in its place
        /// instead of the number.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colLogLevel;
        private DevExpress.XtraGrid.Columns.GridColumn colLogStamp;
        /// <summary>
        /// Formats the timestamp with the "G" pattern, the general date with long time of the
        /// current culture.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit stampEditLog;
        private DevExpress.XtraGrid.Columns.GridColumn colLogMessage;
        /// <summary>
        /// A memo editor without scroll bars; with RowAutoHeight on, long messages wrap and make
        /// the row taller.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit memoEditLog;
        /// <summary>
        /// Adds a camera through parent.AddCamera and opens the new row's name for editing.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        /// <summary>
        /// Starts OnApplyClick, which validates every camera before parent.ApplyCameras runs.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnApply;
        /// <summary>
        /// Enabled by UpdateButtons only when a data row is focused, cameras exist and the form is
        /// configurable.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnRemove;
        private DevExpress.XtraEditors.SimpleButton btnChangePassword;
        /// <summary>
        /// Spin editor for the camera data port column, limited to whole numbers from 1 to 65535.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemPortEdit;
        /// <summary>
        /// Hidden and collapsed in the constructor unless CHMICamInfo.IsVistaOrWin7 returns true;
        /// changing it may stop the managers first through StopHmiManager.
        /// </summary>
        private qualelia.CaptureCAM.Utility.Controls.CheckEditEx ckDisableAero;
        /// <summary>
        /// The banded view opens cell editors on mouse up and sorts by camera name; grouping,
        /// filtering, column moving and menus are all turned off.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView viewCameras;
        /// <summary>
        /// Bound to CameraName. It is the sort column and the column that OnAddClick focuses for
        /// editing.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCamName;
        /// <summary>
        /// Bound to DataPort and edited with repItemPortEdit; OnApplyClick refuses to apply when
        /// two cameras share a port.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPortNr;
        /// <summary>
        /// Read-only column bound to Status. A format condition on it applies a resource font to
        /// the whole row when the value matches.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colStatus;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCCServer;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSize;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colOffset;
        /// <summary>
        /// Shows ActLoad with the "#" format, so 24.6 displays as 25 and a value of 0 displays as
        /// an empty cell.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFramerateAct;
        /// <summary>
        /// Read-only and right-aligned, showing the StrFramerate text of each camera.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFramerateConf;
        /// <summary>
        /// Ticks every 1000 ms. UpdateStatus turns it on only in the Running state, and
        /// OnDiagTimerTick restarts it only while bRestartTimer is set.
        /// </summary>
        private System.Windows.Forms.Timer diagTimer;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        /// <summary>
        /// Layout row for ckDisableAero; the constructor hides it and sets its height to 0 on
        /// systems where the option does not apply.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem layoutItemControlAero;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        /// <summary>
        /// Two-way bound to parent.AvoidFlickering; a change is written to parent as soon as the
        /// box is toggled.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ckAvoidFlickering;
        /// <summary>
        /// Layout row for the flicker option. Its designer height is saved in layoutAvFlashHeight
        /// so ShowDebugOptions can restore it.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem layoutItemAvoidFlashing;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabPda;
        /// <summary>
        /// btnPdaApply_Click disables this whole group while the PDA link is restarted.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl grpPdaConfig;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        /// <summary>
        /// Loaded from the registry in the constructor; connTimer starts only if it is checked at
        /// that point.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ckEnablePda;
        /// <summary>
        /// Whole numbers from 1 to 65535. It is stored and used only when btnPdaApply is pressed.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit numPdaPort;
        private DevExpress.XtraEditors.LabelControl lblPdaPort;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraEditors.GroupControl grpPdaConnections;
        /// <summary>
        /// Read-only grid bound to blPdaConns, showing address, port, sample period, sent and
        /// dropped packets.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridPdaConnections;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPdaConnections;
        /// <summary>
        /// Enabled by any PDA edit in configurable mode and disabled again after each apply.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnPdaApply;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        /// <summary>
        /// Shows a shield image when the process is not running as administrator;
        /// OnAutoStartChanged reverts it if parent.ToggleAutoStart fails.
        /// </summary>
        private qualelia.CaptureCAM.Utility.Controls.CheckEditEx ckAutoStart;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        private DevExpress.XtraGrid.Columns.GridColumn colPort;
        private DevExpress.XtraGrid.Columns.GridColumn colSamplePeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colDropped;
        /// <summary>
        /// Ticks every 500 ms while PDA communication is enabled; Dispose and btnPdaApply_Click
        /// stop it.
        /// </summary>
        private System.Windows.Forms.Timer connTimer;
        private DevExpress.XtraGrid.Columns.GridColumn colSent;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabSecurity;
        /// <summary>
        /// A plain panel holding both radio buttons, so checking one unchecks the other.
        /// </summary>
        private System.Windows.Forms.Panel grpMode;
        /// <summary>
        /// Selecting it without a password offers to set one; rbReadOnly_CheckedChanged handles it.
        /// </summary>
        private System.Windows.Forms.RadioButton rbReadOnly;
        /// <summary>
        /// Selecting it with a password enabled requires Login; rbConfigurable_CheckedChanged
        /// handles it.
        /// </summary>
        private System.Windows.Forms.RadioButton rbConfigurable;
        private DevExpress.XtraEditors.GroupControl grpSecurity;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        /// <summary>
        /// Enabling it asks for a new password and disabling it asks for a login; a refused step
        /// puts the box back.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ckEnablePassword;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraEditors.LabelControl labelControl1;

        /// <summary>
        /// Runs on the UI thread every 500 ms and applies the requests that other threads queued
        /// through RegisterRequest. The bHasRequests check outside the lock only skips idle ticks;
        /// the queue itself is read under the lock.
        /// </summary>
        private void TmrRequestTimer_Tick(object sender, EventArgs e)
        {
            // Dispose sets bDisposed before it releases the timer, so a tick that was already
            // queued stops here and leaves the released timer and grids alone.
            if (bDisposed || !bHasRequests)
                return;

            // The timer is paused while requests are handled so a slow refresh cannot let a second
            // tick start. The finally block turns it back on.
            tmrRequestTimer.Enabled = false;

            // Without a catch, an exception from a refresh still propagates, but the finally block
            // runs first and turns the timer back on.
            try
            {
                // The lock always assigns this; ToArray on an empty list returns an empty array,
                // not null.
                FormRequest[] arrRequests = null;
                lock (requestLock)
                {
                    // The queue is copied and cleared under the lock, and the grid refreshes run
                    // on the copy outside it. Other threads can keep registering requests while
                    // the refreshes run, and those requests wait for the next tick.
                    arrRequests = _requests.ToArray();
                    _requests.Clear();
                    bHasRequests = false;
                }

                // The guard turns an empty copy into a no-op instead of relying on bHasRequests
                // having been accurate.
                if (arrRequests != null && arrRequests.Length > 0)
                {
                    // Requests run in the order they were first registered, because a List keeps
                    // insertion order and duplicates are never added.
                    foreach (FormRequest request in arrRequests)
                    {
                        switch (request)
                        {
                            case FormRequest.RefreshCamGrid:
                                // Makes the grid reread parent.Cameras, which code off the UI
                                // thread may have changed.
                                gridCameras.RefreshDataSource();
                                break;
                            case FormRequest.RefreshLogGrid:
                                // Makes the grid reread logData, which is the same list parent
                                // appends to.
                                gridLog.RefreshDataSource();
                                break;
                            case FormRequest.DisableWaitCursor:
                                Cursor = Cursors.Default;
                                break;
                        }
                    }
                }
            }
            finally
            {
                // The timer is not re-enabled once the form is disposed, because Dispose has
                // already released it.
                if (!bDisposed)
                    tmrRequestTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Can be called from any thread. Each request kind is queued at most once until the next
        /// tick, so three RefreshLogGrid calls in one interval cause a single refresh. Requests
        /// that arrive after disposal are dropped.
        /// </summary>
        public void RegisterRequest(FormRequest request)
        {
            // Uses the same lock as the tick and Dispose, so adding the request and raising the
            // flag happen as one step relative to the tick's copy and clear.
            lock (requestLock)
            {
                if (bDisposed)
                    return;

                // The list can hold at most three entries, one per FormRequest value, so the
                // linear Contains scan stays short.
                if (!_requests.Contains(request))
                    _requests.Add(request);
                
                // Set even when the request was already queued; the tick clears the flag together
                // with the list.
                bHasRequests = true;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public StatusForm(StatusContext context)
        {
            // Suppresses the check-changed handlers while the designer code and the stored
            // settings set the check boxes. Otherwise loading the settings would run the
            // auto-start, Aero and password handlers. Cleared again further down.
            bIgnoreCheckChanged = true;
            // Creates every control and hooks every handler before the code below touches them;
            // until the registry values load, the designer defaults are in place.
            InitializeComponent();

            // Set before any handler can run, so StopHmiManager, reached through OnAeroChanged
            // during construction, sees Stopped and never prompts.
            hmiMgrStatus = ManagerStatus.Stopped;

            // Indexed by log entry Type. Types 0 to 3 have no icon, and gridLogger_CustomDrawCell
            // clamps any type above 6 to the error icon.
            logLevelImages = new Image[7]
            {
                null, null, null, null,
                Properties.Resources.img_info,
                Properties.Resources.img_warning,
                Properties.Resources.img_error
            };
            
            // The title is the application name, a space, the letter v and the version string from
            // CHMICamInfo.
            Text = string.Format("{0} v{1}", StatusContext.AppName, CHMICamInfo.GetVersionString());

            // Must be set before the binding code below, which reads parent.LogData and
            // parent.Cameras and binds to parent.AvoidFlickering.
            parent = context;

            // Replaces the literal captions assigned in InitializeComponent with the resource
            // strings.
            tabGeneral.Caption = Properties.Resources.Tabs_General;
            tabPda.Caption = Properties.Resources.Tabs_Pda;
            tabLog.Caption = Properties.Resources.Tabs_Log;
            tabSecurity.Caption = Properties.Resources.Tabs_Security;

            // PageText is set as well as Caption, and both get the same string.
            tabGeneral.PageText = Properties.Resources.Tabs_General;
            tabPda.PageText = Properties.Resources.Tabs_Pda;
            tabLog.PageText = Properties.Resources.Tabs_Log;
            tabSecurity.PageText = Properties.Resources.Tabs_Security;

            // set up PDA communication and the grid that displays connection stats
            pdaConns = new List<PdaConnStats>();
            // The BindingList wraps pdaConns instead of copying it, so both names refer to one set
            // of rows.
            blPdaConns = new BindingList<PdaConnStats>(pdaConns);
            gridPdaConnections.DataSource = blPdaConns;
            
            // initialize GUI with stored configuration
            string pwd = RegistryHelper.GetPassword();
            // A non-empty stored password starts the form read-only. Without one, everything is
            // editable.
            SecurityMode = string.IsNullOrEmpty(pwd) ? HmiSecurityMode.Configurable : HmiSecurityMode.ReadOnly;
            // Set while bIgnoreCheckChanged is still true, so ckEnablePassword_CheckedChanged
            // opens neither the change-password dialog nor the login dialog.
            ckEnablePassword.Checked = !string.IsNullOrEmpty(pwd);
            // The registry value goes straight into the spin edit; only Start writes it back.
            numPortNr.Value = RegistryHelper.GetPortNr();
            // Loaded under suppression, so OnAutoStartChanged does not call parent.ToggleAutoStart
            // for the stored value.
            ckAutoStart.Checked = RegistryHelper.GetAutoStart();
            numPdaPort.Value = RegistryHelper.GetPdaPortNr();
            ckEnablePda.Checked = RegistryHelper.GetEnablePda();

            // start the PDA connection timer (that updates the connection stats grid) if PDA communication is enabled
            if (ckEnablePda.Checked)
                connTimer.Start();
            
            // Loading the PDA port and enable flag fires PDAConfig_ValueChanged, which enables
            // Apply. It is reset here so Apply only lights up after a user edit.
            btnPdaApply.Enabled = false;

            // Gives the status label, icon, Start and Stop buttons and diagTimer their Stopped
            // state; hmiMgrStatus already holds Stopped, so only the controls change.
            UpdateStatus(ManagerStatus.Stopped);

            // logData and parent.LogData are the same list, so gridLogger_CustomDrawCell indexes
            // exactly the rows the log grid shows.
            logData = parent.LogData;
            gridLog.DataSource = logData;
            // Only the image changes here; toggling the box still goes through
            // parent.ToggleAutoStart with the stored password.
            if (!StatusContext.IsRunAsAdmin)
            {
                ckAutoStart.Image = Properties.Resources.img_shield;
            }
            // From here on, check box changes made in code run their handlers.
            bIgnoreCheckChanged = false;

            // The Disable Aero row stays only on systems for which CHMICamInfo.IsVistaOrWin7
            // returns true.
            if (!CHMICamInfo.IsVistaOrWin7())
            {
                layoutItemControlAero.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                // Setting the height to 0 as well as hiding the item collapses the row, so no gap
                // is left in the layout.
                layoutItemControlAero.Height = 0;
            }

            // The designer height is saved before ShowDebugOptions(false) sets it to 0, so that
            // showing the option later can restore it.
            layoutAvFlashHeight = layoutItemAvoidFlashing.Height;
            // The flicker option starts hidden; it appears only when the user holds Shift while
            // switching to the General tab.
            ShowDebugOptions(false);
            // bind control to parent properties
            ckAvoidFlickering.DataBindings.Add("Checked", parent, "AvoidFlickering", false, DataSourceUpdateMode.OnPropertyChanged);
            // Runs after suppression ends, so a stored value that differs from the designer
            // default calls OnAeroChanged. hmiMgrStatus is still Stopped at this point, so no
            // prompt appears and the same value is written back.
            ckDisableAero.Checked = RegistryHelper.GetDisableAero();
            
            // Cell edits write into the camera objects of this shared list, which parent later
            // reads back through GetCameras and ApplyCameras.
            gridCameras.DataSource = parent.Cameras;
            // The grid is sorted by name, so row handles and indexes in parent.Cameras differ.
            // Code that reads parent.Cameras must convert handles with GetDataSourceRowIndex.
            colCamName.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

            // setup form request timer handler
            tmrRequestTimer = new System.Windows.Forms.Timer();
            // Requests queued from other threads reach the UI at most about half a second later.
            tmrRequestTimer.Interval = 500;
            // Runs on the UI thread because it is a Windows Forms timer, so the grid refreshes it
            // performs need no marshalling.
            tmrRequestTimer.Tick += TmrRequestTimer_Tick;
            // Enabled last, so no tick can run before every field it reads has been set.
            tmrRequestTimer.Enabled = true;
        }

        /// <summary>
        /// On showing, a read-only form asks for the admin password. On hiding, it locks again if a
        /// password is enabled.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base call runs first, so VisibleChanged subscribers are notified before the
            // login prompt is scheduled.
            base.OnVisibleChanged(e);
            if (Visible) // form is opened
            {
                // If password is enabled, form is opened and mode is readonly, show login dialog
                if (SecurityMode == HmiSecurityMode.ReadOnly)
                    BeginInvoke(new Action(() =>
                    {
                        // Runs later through BeginInvoke, after the show has finished, so the
                        // dialog opens over a visible form. A refused login leaves the form
                        // visible but read-only.
                        if (Login())
                            SecurityMode = HmiSecurityMode.Configurable;
                    }));
                
            }
            else // form is closed
            {
                //when form closes again, set the application back to read-only
                if (ckEnablePassword.Checked)
                    SecurityMode = HmiSecurityMode.ReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets the current security mode.
        /// </summary>
        public HmiSecurityMode SecurityMode
        {
            get
            {
                return securityMode;
            }
            set
            {
                // Every assignment refreshes the controls, even when the mode is unchanged.
                securityMode = value;
                UpdateGuiForSecurityMode();
            }
        }

        /// <summary>
        /// Updates the gui security.
        /// </summary>
        private void UpdateGuiForSecurityMode()
        {
            // Create state so nested calls on checkbox events will not be handled
            bool bCachedIgnoreChecks = bIgnoreCheckChanged;
            // Setting the radio buttons below would call their CheckedChanged handlers, which set
            // SecurityMode again. The caller's flag is saved and restored rather than cleared, so
            // an outer suppression stays in force.
            bIgnoreCheckChanged = true;

            // Whether the settings may be edited
            bool bConfigurable = SecurityMode == HmiSecurityMode.Configurable;
            
            // Update the controls
            numPortNr.Enabled = bConfigurable;
            // Only the editors, the camera and PDA buttons and the settings boxes are gated.
            // Start, Stop and the security tab stay enabled and check the mode themselves.
            numPdaPort.Enabled = bConfigurable;
            btnAdd.Enabled = bConfigurable;
            // Enabled here regardless of focus; UpdateButtons narrows it again whenever the
            // focused row changes.
            btnRemove.Enabled = bConfigurable;
            btnApply.Enabled = bConfigurable;
            // Entering Configurable enables PDA Apply even when no PDA setting was edited.
            btnPdaApply.Enabled = bConfigurable;
            ckAutoStart.Enabled = bConfigurable;
            ckDisableAero.Enabled = bConfigurable;
            ckAvoidFlickering.Enabled = bConfigurable;
            ckEnablePda.Enabled = bConfigurable;
            
            // In read-only mode the camera grid can still be scrolled and focused, but its cells
            // cannot be edited.
            viewCameras.OptionsBehavior.ReadOnly = !bConfigurable;

            // Update the radio buttons on the security tab
            rbConfigurable.Checked = SecurityMode == HmiSecurityMode.Configurable;
            // Both buttons are set explicitly. Their CheckedChanged handlers return at once
            // because the flag is true at this point.
            rbReadOnly.Checked = SecurityMode == HmiSecurityMode.ReadOnly;

            // Restore checkbox event handling
            bIgnoreCheckChanged = bCachedIgnoreChecks;
        }

        /// <summary>
        /// Hanldle the "Logon" button click.
        /// </summary>
        /// <returns><c>true</c> if authenticated; otherwise, <c>false</c>.</returns>
        public static bool Login()
        {
            // Static, so Start, Stop and the security handlers all share it. It reads the password
            // from the registry on every call, so a change takes effect at once.
            string password = RegistryHelper.GetPassword();

            // If no password, everyone is admin
            if (string.IsNullOrEmpty(password))
            {
                return true;
            }

            // The user name is fixed to the admin account, so only the password is checked.
            using (LoginForm dlg = new LoginForm(StatusContext.AppName, qualelia.CaptureCAM.ApplicationToLogIn.Server))
            {
                dlg.StartPosition = FormStartPosition.CenterScreen;
                dlg.ShowSavePassword = false;
                dlg.ForceUserName(AdminUserName);
                dlg.SetAuthMode(false);
                // Any result other than Cancel is treated as a login attempt. A wrong password
                // shows an error and returns false, and the user is not offered a retry.
                if (dlg.ShowDialog() != DialogResult.Cancel)
                {
                    // The == operator compares strings ordinally, so the password must match the
                    // stored value exactly, including case.
                    if (dlg.LoginData.Pwd == password)
                    {
                        return true;
                    }
                    MessageBox.Show(Properties.Resources.Login_InvalidPassword, Properties.Resources.Login_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            // Reached when the dialog is cancelled or the password was wrong.
            return false;
        }

        /// <summary>
        /// Shows the change password form and checks for the correct password 
        /// </summary>
        /// <param name="password">The entered password (returns the new on if successful).</param>
        /// <returns><c>true</c> if password has changed; otherwise, <c>false</c>.</returns>
        private bool ShowChangePasswordForm(ref string password)
        {
            try
            {
                // The using block disposes the dialog even if ShowDialog throws; the catch below
                // then logs the exception.
                using (ChangePwdForm dlg = new ChangePwdForm(ApplicationToLogIn.Server))
                {
                    dlg.StartPosition = FormStartPosition.CenterScreen;
                    dlg.ForceUserName(AdminUserName);
                    // The stored password is passed to the dialog as CurrentPassword; this method
                    // never compares it with user input itself.
                    dlg.CurrentPassword = password;
                    // When no password is stored, the dialog is told this is the first password.
                    dlg.FirstPassword = string.IsNullOrEmpty(password);
                    
                    // Passing this form as owner keeps the dialog in front of the status window.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // Entering the current password again counts as no change, so the caller
                        // does not store it again or notify parent.
                        if (password != dlg.NewPassword)
                        {
                            password = dlg.NewPassword;
                            // The only path that returns true; password then holds the new value
                            // for ChangePassword to store.
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Dialog exceptions are logged without a message box and reported as "not
                // changed".
                qualelia.CaptureCAM.Utility.Logging.HandleSilent(ex, "StatusForm: got exception when tried to change password!");
            }
            return false;
        }

        /// <summary>
        /// Update UI on changed status.
        /// </summary>
        /// <param name="status">The status.</param>
        public void UpdateStatus(ManagerStatus status)
        {
            // The field is set on the calling thread before marshalling, so StopHmiManager sees
            // the new status even before the UI has been updated.
            hmiMgrStatus = status;

            // update ui
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has applied the status.
                Invoke(new Action<ManagerStatus>(UpdateStatus), status);
            }
            else
            {
                // Each branch sets the label, icon, cursor, buttons and diagnostic timer together.
                // Only Running keeps the camera grid refreshing, and Shutdown disables both
                // buttons and shows a wait cursor until the next status arrives.
                Console.WriteLine(status);
                // A status not listed below changes nothing on screen, and bRestartTimer then
                // copies diagTimer's current state.
                switch (status)
                {
                    case ManagerStatus.Stopped:
                        lbServiceStatus.Text = Properties.Resources.Stopped;
                        lbServiceStatus.BackColor = Color.Red;
                        Icon = StatusContext.StoppedIcon;
                        Cursor = Cursors.Default;
                        btnStart.Enabled = true;
                        btnStop.Enabled = false;
                        diagTimer.Enabled = false;
                        break;

                    case ManagerStatus.Initialized:
                        lbServiceStatus.Text = Properties.Resources.Waiting;
                        lbServiceStatus.BackColor = Color.Orange;
                        Icon = StatusContext.RunningIcon;
                        Cursor = Cursors.Default;
                        // Initialized counts as started: Start is disabled and Stop enabled, but
                        // the camera grid is not refreshed automatically.
                        btnStop.Enabled = true;
                        btnStart.Enabled = false;
                        diagTimer.Enabled = false;
                        break;

                    case ManagerStatus.Running:
                        lbServiceStatus.Text = Properties.Resources.Recording;
                        lbServiceStatus.BackColor = Color.LimeGreen;
                        Icon = StatusContext.RunningIcon;
                        Cursor = Cursors.Default;
                        btnStop.Enabled = true;
                        btnStart.Enabled = false;
                        diagTimer.Enabled = true;
                        break;

                    case ManagerStatus.Shutdown:
                        lbServiceStatus.Text = Properties.Resources.Stopping;
                        lbServiceStatus.BackColor = Color.Red;
                        Icon = StatusContext.StoppedIcon;
                        Cursor = Cursors.WaitCursor;
                        btnStop.Enabled = false;
                        btnStart.Enabled = false;
                        diagTimer.Enabled = false;
                        break;

                    case ManagerStatus.Failed:
                        lbServiceStatus.Text = Properties.Resources.Error;
                        lbServiceStatus.BackColor = Color.Red;
                        Icon = StatusContext.ErrorIcon;
                        Cursor = Cursors.Default;
                        // Failed keeps Stop enabled, so the user can still stop the managers after
                        // an error.
                        btnStop.Enabled = true;
                        btnStart.Enabled = false;
                        diagTimer.Enabled = false;
                        break;
                }

                // OnDiagTimerTick reads this to decide whether to restart itself, so refreshing
                // stops once the status leaves Running.
                bRestartTimer = diagTimer.Enabled;
            }
        }

        /// <summary>
        /// Callable from any thread. It closes and disposes the form on the UI thread.
        /// </summary>
        public void SafeClose()
        {
            // Invoke waits for the UI thread, so a caller on another thread returns only after the
            // form has been closed and disposed.
            if (InvokeRequired)
                Invoke(new Action(SafeClose));
            else
            {
                Close();
                // Runs the Dispose override below, which marks the form disposed, takes down the
                // request timer and stops connTimer.
                Dispose();
            }
        }

        #region Events
        /// <summary>
        /// Handles the Click event of the btnStart control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnStartClick(object sender, EventArgs e)
        {
            // The result is ignored here; Start already reports a failed start in a message box.
            Start();
        }

        /// <summary>
        /// Returns false when login is refused or the managers fail to start. The start failure is
        /// also shown in a message box.
        /// </summary>
        public bool Start()
        {
            // Ask for password when read-only
            if (SecurityMode == HmiSecurityMode.ReadOnly && !Login())
                return false;

            // The port is saved before the start attempt, so it is kept even if the start fails.
            RegistryHelper.SetPortNr(decimal.ToInt32(numPortNr.Value));
            // Only StartManagers' boolean result is checked here; the status display changes
            // later, when UpdateStatus is called.
            if (!parent.StartManagers())
            {
                MessageBox.Show(Properties.Resources.ErrorWCFStartFailed,
                    Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the Click event of the btnStop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnStopClick(object sender, EventArgs e)
        {
            // The result is ignored; a refused login leaves the managers running.
            Stop();
        }

        /// <summary>
        /// Returns false only when the login is refused. Otherwise it asks parent to stop the
        /// managers and returns true without waiting for the status change.
        /// </summary>
        public bool Stop()
        {
            // Ask for password when read-only
            if (SecurityMode == HmiSecurityMode.ReadOnly && !Login())
                return false;

            // Stops the managers after the same password check as Start.
            parent.StopManagers(true, true);

            return true;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the ckAutoStart control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnAutoStartChanged(object sender, EventArgs e)
        {
            // The stored password is passed on so the auto-start change can use it.
            if (bIgnoreCheckChanged) { return; }

            // The check box already shows the new state when this runs; parent.ToggleAutoStart
            // decides whether that state is kept.
            if (!parent.ToggleAutoStart(RegistryHelper.GetPassword()))
            {
                // toggle back if failed
                bIgnoreCheckChanged = true;
                // When the toggle fails, the box is reverted with suppression on, so the revert
                // does not call this handler again.
                ckAutoStart.Checked = !ckAutoStart.Checked;
                bIgnoreCheckChanged = false;
            }
        }

        /// <summary>
        /// Handles changes of Aero Status.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnAeroChanged(object sender, EventArgs e)
        {
            if (bIgnoreCheckChanged) { return; }

            // release all cameras
            // still in use by camera manager
            if (!StopHmiManager())
            {
                // toggle back if failed
                bIgnoreCheckChanged = true;
                // When the user declines to stop the active cameras, the box flips back and
                // nothing is written to the registry.
                ckDisableAero.Checked = !ckDisableAero.Checked;
                bIgnoreCheckChanged = false;
                return;
            }
            
            // Stored only after StopHmiManager allowed it; the registry then holds the box's new
            // state.
            RegistryHelper.SetDisableAero(ckDisableAero.Checked);
        }

        /// <summary>
        /// Handles the Click event of the btnRemove control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRemoveClick(object sender, EventArgs e)
        {
            // A negative result, meaning no focused data row, and any index past the end of the
            // list are both ignored.
            int rowIndex = viewCameras.GetDataSourceRowIndex(viewCameras.FocusedRowHandle);
            if (rowIndex >= 0 && parent.Cameras.Count > rowIndex)
            {
                HMICameraInfo camInfo = parent.Cameras[rowIndex];

                // An inactive camera is removed without asking. An active one needs confirmation.
                if (!camInfo.Active ||
                    DialogResult.Yes == MessageBox.Show(string.Format(Properties.Resources.WarningCamRemove, camInfo.CameraName), 
                    Properties.Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    // Removal goes by the camera's CameraIndex, not by its position rowIndex in
                    // the list.
                    parent.RemoveCamId(camInfo.CameraIndex);
                    // Re-evaluates Remove, since the removed camera may have been the last one or
                    // the focused row may have changed.
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Updates the remove button state
        /// </summary>
        private void UpdateButtons()
        {
            // Remove stays disabled without a focused data row, without cameras, or in read-only
            // mode.
            if (viewCameras.FocusedRowHandle >= 0)
			{
                // Reads rbReadOnly instead of SecurityMode; UpdateGuiForSecurityMode keeps the two
                // in step.
                btnRemove.Enabled = parent.HasCameras && !rbReadOnly.Checked;
            }
			else
			{
                btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnApply control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnApplyClick(object sender, EventArgs e)
        {
            // Checks every camera before anything is applied. Both early returns restore the
            // normal cursor.
            Cursor = Cursors.WaitCursor;
            // HashSet.Add returns false for a port already seen. With ports 5000, 5001 and 5000,
            // the check fails at the third camera and nothing is applied.
            HashSet<int> ports = new HashSet<int>();
            var camInfoList = parent.GetCameras();
            var isActive = false;
            var camNames = "";
            var firstCam = true;
            foreach (var camInfo in camInfoList)
            {
                // Check if duplicate ports are in use
                if (!ports.Add(camInfo.DataPort))
                {
                    Cursor = Cursors.Default;
                    MessageBox.Show(Properties.Resources.ErrorDuplicatePorts, Properties.Resources.ErrorDuringApply, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Only cameras that are recording and have unsaved edits are listed in the
                // warning, for example "A,B".
                if (camInfo.Active && camInfo.Dirty)
                {
                    isActive = true;
                    if (!firstCam)
                    {
                        camNames += ",";
                    }
                    else
                    {
                        firstCam = false;
                    }

                    camNames += camInfo.CameraName;
                }
            }

            // Stop when resolution/frame rate is about to be changed on recording cam
            if (isActive)
            {
                // Any answer other than Yes cancels, and no camera is applied.
                if (DialogResult.Yes !=
                    MessageBox.Show(string.Format(Properties.Resources.WarningRunningCams, camNames),
                        Properties.Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    Cursor = Cursors.Default;
                    return;
                }
            }

            //Apply cameras
            parent.ApplyCameras();
        }

        /// <summary>
        /// Checks if a manager is active, if necessary prompts and stops if allowed
        /// </summary>
        /// <returns>false if operation is cancelled, true if it can be continued</returns>
        private bool StopHmiManager()
        {
            // Outside the Running status, no camera is treated as busy and the caller continues
            // without a prompt.
            if (hmiMgrStatus == ManagerStatus.Running)
            {
                bool isActive = false;
                string camNames = "";
                var camInfoList = parent.GetCameras();
                var firstCam = true;
                foreach (var camInfo in camInfoList)
                {
                    // Unlike OnApplyClick, this lists every active camera, whether or not it has
                    // unsaved edits.
                    if (camInfo.Active)
                    {
                        isActive = true;
                        if (!firstCam)
                        {
                            camNames += ",";
                        }
                        else
                        {
                            firstCam = false;
                        }

                        camNames += camInfo.CameraName;
                    }
                }

                // Stop when resolution/frame rate is about to be changed on recording cam
                if (isActive)
                {
                    if (DialogResult.Yes ==
                        MessageBox.Show(string.Format(Properties.Resources.WarningRunningCams, camNames),
                            Properties.Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        // The two false arguments differ from the Stop button's call, which passes
                        // true for both.
                        parent.StopManagers(false, false);
                    }
                    else
                    {
                        return false; // operation canceled by user
                    }
                }
            }

            // Reached when the status is not Running, when no camera is active, or after
            // StopManagers was called; in each case the caller goes on.
            return true;
        }

        /// <summary>
        /// Handles the Click event of the btnAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAddClick(object sender, EventArgs e)
        {
            // AddCamera returns the row handle of the new camera. It is focused and its name cell
            // opened for editing at once.
            viewCameras.FocusedRowHandle 
                = parent.AddCamera();
            viewCameras.FocusedColumn = colCamName;
            // Opening the editor fires ShowingEditor, which sets bInEditMode and holds back the
            // diagnostic refresh until the name is committed or cancelled.
            viewCameras.ShowEditor();
        }

        /// <summary>
        /// Handles the Tick event of the diagTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDiagTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped during the refresh so ticks cannot overlap, and it is restarted
            // only while bRestartTimer is set.
            diagTimer.Stop();

            // Refresh the camera grid
            try
            {
                // Refreshing while a cell editor is open would disturb the edit, so the refresh is
                // skipped until the editor closes.
                if (!bInEditMode)
                    gridCameras.RefreshDataSource();
            }
            catch (Exception ex)
            {
                // A failed refresh is only logged, and the finally block still decides whether to
                // restart, so one bad tick does not end the refreshing.
                qualeliaLogger.Log(ex);
            }
            finally
            {
                // UpdateStatus writes bRestartTimer; if the status left Running during the
                // refresh, the timer stays off.
                if (bRestartTimer)
                    diagTimer.Start();
            }
        }

        /// <summary>
        /// Handles the FocusedRowChanged event of the view, changes button enable state
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs"/> instance containing the event data.</param>
        private void OnFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Every focus change, including a change to no row, re-evaluates btnRemove.
            UpdateButtons();
        }

        /// <summary>
        /// Handles the Click event of the btnChangePassword control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnChangePassword_Click(object sender, EventArgs e)
        {
            // The result is ignored; ChangePassword updates the registry, the check box and parent
            // itself.
            ChangePassword();
        }

        /// <summary>
        /// Handles the SelectedPageChanged event of the tabControlMain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.Navigation.SelectedPageChangedEventArgs"/> instance containing the event data.</param>
        private void tabControlMain_SelectedPageChanged(object sender, DevExpress.XtraBars.Navigation.SelectedPageChangedEventArgs e)
        {
            // Only a switch to General changes the option; leaving General keeps whatever state it
            // had.
            if (e.Page == tabGeneral)
            {
                // Holding Shift while switching to the General tab shows the hidden flicker
                // option. Any other switch to General hides it again.
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    ShowDebugOptions(true);
                }
                else
                {
                    ShowDebugOptions(false);
                }
            }
        }

        /// <summary>
        /// Shows or hide the debug options
        /// </summary>
        /// <param name="bShow">if set to <c>true</c> [b show].</param>
        private void ShowDebugOptions(bool bShow)
        {
            // Showing restores the height saved in the constructor, 23 from the item's designer
            // size, and hiding sets it to 0 so the row takes no space.
            layoutItemAvoidFlashing.Visibility = bShow ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutItemAvoidFlashing.Height = bShow ? layoutAvFlashHeight : 0;
        }

        /// <summary>
        /// Handles the RowCellStyle event of the viewCameras control, changes the look of the cells
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs"/> instance containing the event data.</param>
        private void viewCameras_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // Only the upper bound is checked here. The styles below follow the camera state: not
            // applied is small orange italic, active is bold green, and unsaved edits add italics.
            int rowIndex = viewCameras.GetDataSourceRowIndex(e.RowHandle);
            if (parent.Cameras.Count > rowIndex)
            {
                HMICameraInfo camInfo = parent.Cameras[rowIndex];
                // The IsApplied test comes first, so a camera that is not applied gets the orange
                // style even when it is active or dirty.
                if (camInfo.IsApplied)
                {
                    if (camInfo.Active)
                    {
                        e.Appearance.Font = camInfo.Dirty ? RecordingDirtyCellFont : RecordingCellFont;
                        e.Appearance.ForeColor = Color.Green;
                    }
                    else
                    {
                        e.Appearance.Font = camInfo.Dirty ? NormalDirtyCellFont : NormalCellFont;
                        e.Appearance.ForeColor = Color.Black;
                    }
                }
                else
                {
                    e.Appearance.Font = NotAppliedCellFont;
                    e.Appearance.ForeColor = Color.Orange;
                }
            }
        }

        /// <summary>
        /// Handles the CustomRowCellEdit event of the viewCameras control, changes the look of the cells
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs"/> instance containing the event data.</param>
        private void viewCameras_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            // The open editor gets the same font and color as its cell, so the not-applied styling
            // does not vanish while the cell is edited.
            int rowIndex = viewCameras.GetDataSourceRowIndex(e.RowHandle);
            if (parent.Cameras.Count > rowIndex)
            {
                // Editors get only two styles, so the bold and italic looks of active and dirty
                // cameras are not carried into an open editor.
                if (parent.Cameras[rowIndex].IsApplied)
                {
                    e.RepositoryItem.Appearance.Font = NormalCellFont;
                    e.RepositoryItem.Appearance.ForeColor = Color.Black;
                }
                else
                {
                    e.RepositoryItem.Appearance.Font = NotAppliedCellFont;
                    e.RepositoryItem.Appearance.ForeColor = Color.Orange;
                }
            }
        }

        /// <summary>
        /// Draws the images of the loglevel.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs"/> instance containing the event data.</param>
        private void gridLogger_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // A negative row handle is not a data row, so such cells, like all other columns, are
            // drawn normally.
            if (e.Column == this.colLogLevel && e.RowHandle >= 0 && logData != null)
            {
                // Set before the lookup, so the raw Type number is never painted in this column,
                // even for types 0 to 3, which have no icon.
                e.Handled = true;
                // The row handle is converted to an index in logData because the view sorts by
                // timestamp, newest first.
                int logType = logData[viewLog.GetDataSourceRowIndex(e.RowHandle)].Type;
                // Types above 6 use the error icon. The x position is (X + Width - 16) / 2, so X =
                // 0 and Width = 40 give 12, which centers a 16 px icon.
                Image image = this.logLevelImages[Math.Min(logType, 6)];
                if (image != null)
                {
                    e.Graphics.DrawImageUnscaled(image, new Point((e.Bounds.X + e.Bounds.Width - 16) / 2, e.Bounds.Y));
                }
            }
        }

        /// <summary>
        /// Handles the ShowingEditor event of the viewCameras control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void viewCameras_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Set while a camera cell editor is open, so OnDiagTimerTick holds back its refresh.
            this.bInEditMode = true;
        }

        /// <summary>
        /// Handles the HideEditor event of the viewCameras control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void viewCameras_HiddenEditor(object sender, EventArgs e)
        {
            // Cleared when the editor closes, whether the edit was committed or cancelled, so the
            // next diagTimer tick refreshes again.
            this.bInEditMode = false;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Set first so that a pending tick or a RegisterRequest call from another thread stops
            // touching the form.
            bDisposed = true;

            // Managed objects are released only for an explicit Dispose; bDisposed above is set in
            // either case.
            if (disposing)
            {
                // Taken under the request lock so the timer is not released while RegisterRequest
                // holds it.
                lock (requestLock)
                {
                    // The field is null after a first Dispose, so a repeated call skips this
                    // block.
                    if (tmrRequestTimer != null)
                    {
                        tmrRequestTimer.Enabled = false;
                        // Unhooking the handler as well as disabling the timer keeps a late tick
                        // from reaching this form.
                        tmrRequestTimer.Tick -= TmrRequestTimer_Tick;
                        tmrRequestTimer.Dispose();
                        tmrRequestTimer = null;
                    }
                }

                // Stopped here; connTimer and diagTimer themselves are released through components
                // below.
                connTimer.Stop();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the PDA settings. It stops the link, saves the enable flag and port, restarts
        /// the link when enabled, and leaves the stats grid empty until connTimer fills it again.
        /// </summary>
        private void btnPdaApply_Click(object sender, EventArgs e)
        {
            // disable the GUI elements and reset the connection stats grid; done to prevent the update from connCallback from interfering
            grpPdaConfig.Enabled = false; 
            // Stopped before the grid is cleared, so no tick can refill the grid while the link is
            // restarting.
            connTimer.Stop();
            // Cleared through the BindingList, so pdaConns and the grid are emptied together.
            blPdaConns.Clear();

            // stop and restart the PDA communication
            var pdaComm = PdaComm.Instance;
            // The PDA link is always stopped first. It is started again only when enabled, using
            // the port just stored.
            pdaComm.Stop();

            // store the configuration settings in the registry
            RegistryHelper.SetEnablePda(ckEnablePda.Checked);
            // numPdaPort allows only whole values from 1 to 65535, so the conversion loses
            // nothing.
            RegistryHelper.SetPdaPortNr(decimal.ToInt32(numPdaPort.Value));

            // if PDA communication should be enabled start it
            if (RegistryHelper.GetEnablePda())
            {
                if (!pdaComm.Start())
                {
                    // A failed start is only logged, and the stats timer stays off.
                    qualeliaLogger.Log(Level.Exception, Properties.Resources.ErrorPdaCommStartFailed);
                }
                else
                {
                    // re-start connection stats update timer
                    connTimer.Start(); 
                }
            }

            // re-enable the GUI
            grpPdaConfig.Enabled = true; 
            // Apply stays disabled until the next edit.
            btnPdaApply.Enabled = false;
        }

        /// <summary>
        /// Wired to EditValueChanged of both ckEnablePda and numPdaPort; it does not check
        /// bIgnoreCheckChanged.
        /// </summary>
        private void PDAConfig_ValueChanged(object sender, EventArgs e)
        {
            // Any edit of the PDA settings enables Apply, except in read-only mode.
            btnPdaApply.Enabled = !rbReadOnly.Checked;
        }

        /// <summary>
        /// Merges the current PdaComm connection statistics into the grid rows in place, so matched
        /// rows keep their grid position.
        /// </summary>
        private void OnConnTimerTick(object sender, EventArgs e)
        {
            // Starts as a copy of every row shown. Rows that still match a current connection are
            // removed from it, and whatever is left is deleted from the grid.
            List<PdaConnStats> stayOld = new List<PdaConnStats>();
            // A separate list is needed because the loops below remove entries from stayOld while
            // pdaConns changes through blPdaConns.
            foreach (var stats in pdaConns)
            {
                stayOld.Add(stats);
            }

            var connStats = PdaComm.Instance.GetConnStats();
            foreach (var stats in connStats)
            {
                // Contains and IndexOf rely on PdaConnStats equality to match an existing row with
                // fresh stats. Unmatched stats get a new row through AddNew.
                if (!blPdaConns.Contains(stats))
                {
                    // AddNew appends a default PdaConnStats and CopyFrom fills it, so on the next
                    // tick the row matches the same connection and is updated instead of
                    // duplicated.
                    blPdaConns.AddNew().CopyFrom(stats);
                }
                else
                {
                    // IndexOf finds the existing row by equality; CopyFrom updates that row's
                    // values in place.
                    blPdaConns[blPdaConns.IndexOf(stats)].CopyFrom(stats);
                    // Remove also works by equality, so it drops the matched row from the list of
                    // rows to delete.
                    stayOld.Remove(stats);
                }
            }

            // remove objects that are no longer in the list
            foreach (var stats in stayOld)
            {
                // For example, if rows A and B are shown and the stats return B and C, then B is
                // updated, C is added and A is removed here.
                blPdaConns.Remove(stats);
            }

            // Forces a repaint for rows whose values CopyFrom changed in place, since such changes
            // do not add or remove list items.
            gridPdaConnections.RefreshDataSource();
        }

        /// <summary>
        /// Changing the password box requires authentication in both directions; if a step fails,
        /// the box is put back under suppression.
        /// </summary>
        private void ckEnablePassword_CheckedChanged(object sender, EventArgs e)
        {
            if (bIgnoreCheckChanged)
                return;

            // Turning the password on requires entering one. Cancelling the dialog unchecks the
            // box again.
            if (ckEnablePassword.Checked)
            {
                if (!ChangePassword())
                {
                    // ChangePassword returned false, so no password was stored; the box is reset
                    // without running this handler again.
                    bIgnoreCheckChanged = true;
                    ckEnablePassword.Checked = false;
                    bIgnoreCheckChanged = false;
                }
            }
            else
            {
                // Turning the password off requires a login. On success, the stored password and
                // parent's copy are cleared and the form becomes editable.
                if (!Login())
                {
                    bIgnoreCheckChanged = true;
                    ckEnablePassword.Checked = true;
                    bIgnoreCheckChanged = false;
                }
                else
                {
                    RegistryHelper.SetPassword("");
                    parent.ChangeAdminPassword("");
                    // The login has just succeeded, so the form becomes configurable even if it
                    // was read-only before.
                    SecurityMode = HmiSecurityMode.Configurable;
                }
            }
        }

        /// <summary>
        /// Fires both when the button becomes checked and when it is unchecked; the else branch
        /// maps the unchecked case to ReadOnly.
        /// </summary>
        private void rbConfigurable_CheckedChanged(object sender, EventArgs e)
        {
            if (bIgnoreCheckChanged)
                return;

            // Switching to Configurable with a password enabled requires a login. A failed login
            // stays read-only and resets the radio buttons through the setter.
            if (rbConfigurable.Checked && ckEnablePassword.Checked)
            {
                // Ask for password when configurable
                if (Login())
                    SecurityMode = HmiSecurityMode.Configurable;
                else
                    SecurityMode = HmiSecurityMode.ReadOnly;
            }
            else
            {
                SecurityMode = rbConfigurable.Checked
                    ? HmiSecurityMode.Configurable
                    : HmiSecurityMode.ReadOnly;
            }
        }

        /// <summary>
        /// Runs for both check and uncheck, like rbConfigurable_CheckedChanged; the else branch
        /// maps the unchecked case to Configurable.
        /// </summary>
        private void rbReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (bIgnoreCheckChanged)
                return;

            // Read-only mode without a password would lock nobody out, so the user is offered to
            // set one. Declining or cancelling returns to Configurable.
            if (rbReadOnly.Checked && !ckEnablePassword.Checked)
            {
                // The caption is left blank, and Button1, which is Yes, is the default button.
                if (MessageBox.Show(
                        this,
                        Properties.Resources.ReadOnlyModeRequiresPassword,
                        "", 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                {
                    // If no new password results, the form goes back to Configurable, and the
                    // setter checks rbConfigurable again.
                    if (!ChangePassword())
                    {
                        SecurityMode = HmiSecurityMode.Configurable;
                    }
                }
                else
                {
                    SecurityMode = HmiSecurityMode.Configurable;                    
                }
            }
            else
            {
                SecurityMode = rbReadOnly.Checked
                    ? HmiSecurityMode.ReadOnly
                    : HmiSecurityMode.Configurable;
            }
        }

        /// <summary>
        /// Returns true only when a different password was entered. The registry, the check box and
        /// parent are all updated in that case.
        /// </summary>
        private bool ChangePassword()
        {
            // The stored password seeds the dialog; ShowChangePasswordForm replaces it only when a
            // different one was entered.
            string pwd = RegistryHelper.GetPassword();
            
            if (ShowChangePasswordForm(ref pwd))
            {
                // The registry is updated first; the check box, the mode and parent follow.
                RegistryHelper.SetPassword(pwd);

                // Suppression stops the check box update from starting a second password dialog
                // through ckEnablePassword_CheckedChanged.
                bIgnoreCheckChanged = true;

                ckEnablePassword.Checked = !string.IsNullOrEmpty(pwd);
                // An empty new password turns the protection off and makes the form editable.
                if (!ckEnablePassword.Checked)
                {
                    SecurityMode = HmiSecurityMode.Configurable;
                }

                bIgnoreCheckChanged = false;

                // parent gets the new password last, after the registry and the check box already
                // agree on it.
                parent.ChangeAdminPassword(pwd);
                return true;
            }
            return false;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates every control, column binding, layout item and timer used above and attaches
        /// each event handler. diagTimer ticks every 1000 ms and connTimer every 500 ms, and both
        /// stay stopped until code starts them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusForm));
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.colStatus = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.tabControlMain = new DevExpress.XtraBars.Navigation.TabPane();
            this.tabGeneral = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.gbCameraList = new DevExpress.XtraEditors.GroupControl();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.ckAvoidFlickering = new DevExpress.XtraEditors.CheckEdit();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.ckDisableAero = new qualelia.CaptureCAM.Utility.Controls.CheckEditEx();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.gridCameras = new DevExpress.XtraGrid.GridControl();
            this.viewCameras = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colCamName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colPortNr = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repItemPortEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colCCServer = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colOffset = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colFramerateConf = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colFramerateAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutItemControlAero = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemAvoidFlashing = new DevExpress.XtraLayout.LayoutControlItem();
            this.gbStatus = new DevExpress.XtraEditors.GroupControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.lbServiceStatus = new DevExpress.XtraEditors.LabelControl();
            this.numPortNr = new DevExpress.XtraEditors.SpinEdit();
            this.btnStop = new DevExpress.XtraEditors.SimpleButton();
            this.btnStart = new DevExpress.XtraEditors.SimpleButton();
            this.lbPort = new DevExpress.XtraEditors.LabelControl();
            this.ckAutoStart = new qualelia.CaptureCAM.Utility.Controls.CheckEditEx();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tabLog = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.gridLog = new DevExpress.XtraGrid.GridControl();
            this.viewLog = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colLogLevel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLogStamp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stampEditLog = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colLogMessage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.memoEditLog = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.tabPda = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.grpPdaConnections = new DevExpress.XtraEditors.GroupControl();
            this.gridPdaConnections = new DevExpress.XtraGrid.GridControl();
            this.gridViewPdaConnections = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPort = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSamplePeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDropped = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grpPdaConfig = new DevExpress.XtraEditors.GroupControl();
            this.layoutControl3 = new DevExpress.XtraLayout.LayoutControl();
            this.btnPdaApply = new DevExpress.XtraEditors.SimpleButton();
            this.ckEnablePda = new DevExpress.XtraEditors.CheckEdit();
            this.numPdaPort = new DevExpress.XtraEditors.SpinEdit();
            this.lblPdaPort = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            this.tabSecurity = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.grpSecurity = new DevExpress.XtraEditors.GroupControl();
            this.layoutControl4 = new DevExpress.XtraLayout.LayoutControl();
            this.grpMode = new System.Windows.Forms.Panel();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.rbReadOnly = new System.Windows.Forms.RadioButton();
            this.rbConfigurable = new System.Windows.Forms.RadioButton();
            this.ckEnablePassword = new DevExpress.XtraEditors.CheckEdit();
            this.btnChangePassword = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.diagTimer = new System.Windows.Forms.Timer(this.components);
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.connTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMain)).BeginInit();
            this.tabControlMain.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbCameraList)).BeginInit();
            this.gbCameraList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ckAvoidFlickering.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckDisableAero.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCameras)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCameras)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemPortEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemControlAero)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAvoidFlashing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbStatus)).BeginInit();
            this.gbStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortNr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAutoStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            this.tabLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stampEditLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditLog)).BeginInit();
            this.tabPda.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPdaConnections)).BeginInit();
            this.grpPdaConnections.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPdaConnections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPdaConnections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPdaConfig)).BeginInit();
            this.grpPdaConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl3)).BeginInit();
            this.layoutControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ckEnablePda.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPdaPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
            this.tabSecurity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSecurity)).BeginInit();
            this.grpSecurity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl4)).BeginInit();
            this.layoutControl4.SuspendLayout();
            this.grpMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ckEnablePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            this.SuspendLayout();
            // 
            // colStatus
            // 
            this.colStatus.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colStatus.AppearanceCell.ForeColor")));
            this.colStatus.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.OptionsColumn.AllowEdit = false;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabGeneral);
            this.tabControlMain.Controls.Add(this.tabLog);
            this.tabControlMain.Controls.Add(this.tabPda);
            this.tabControlMain.Controls.Add(this.tabSecurity);
            resources.ApplyResources(this.tabControlMain, "tabControlMain");
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.tabGeneral,
            this.tabPda,
            this.tabLog,
            this.tabSecurity});
            this.tabControlMain.RegularSize = new System.Drawing.Size(784, 461);
            this.tabControlMain.SelectedPage = this.tabGeneral;
            this.tabControlMain.SelectedPageChanged += new DevExpress.XtraBars.Navigation.SelectedPageChangedEventHandler(this.tabControlMain_SelectedPageChanged);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Caption = "General";
            this.tabGeneral.Controls.Add(this.gbCameraList);
            this.tabGeneral.Controls.Add(this.gbStatus);
            this.tabGeneral.Image = Properties.Resources.img_cog;
            this.tabGeneral.ItemShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabGeneral.Name = "tabGeneral";
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.PageText = "General";
            this.tabGeneral.Properties.ShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            // 
            // gbCameraList
            // 
            this.gbCameraList.Controls.Add(this.layoutControl2);
            resources.ApplyResources(this.gbCameraList, "gbCameraList");
            this.gbCameraList.Name = "gbCameraList";
            // 
            // layoutControl2
            // 
            this.layoutControl2.AllowCustomization = false;
            this.layoutControl2.Controls.Add(this.ckAvoidFlickering);
            this.layoutControl2.Controls.Add(this.btnApply);
            this.layoutControl2.Controls.Add(this.ckDisableAero);
            this.layoutControl2.Controls.Add(this.btnRemove);
            this.layoutControl2.Controls.Add(this.gridCameras);
            this.layoutControl2.Controls.Add(this.btnAdd);
            resources.ApplyResources(this.layoutControl2, "layoutControl2");
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(2962, 247, 250, 350);
            this.layoutControl2.Root = this.layoutControlGroup2;
            // 
            // ckAvoidFlickering
            // 
            resources.ApplyResources(this.ckAvoidFlickering, "ckAvoidFlickering");
            this.ckAvoidFlickering.Name = "ckAvoidFlickering";
            this.ckAvoidFlickering.Properties.Caption = resources.GetString("ckAvoidFlickering.Properties.Caption");
            this.ckAvoidFlickering.StyleController = this.layoutControl2;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Image = Properties.Resources.img_apply;
            this.btnApply.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnApply.Name = "btnApply";
            this.btnApply.StyleController = this.layoutControl2;
            this.btnApply.Click += new System.EventHandler(this.OnApplyClick);
            // 
            // ckDisableAero
            // 
            this.ckDisableAero.Image = null;
            resources.ApplyResources(this.ckDisableAero, "ckDisableAero");
            this.ckDisableAero.Name = "ckDisableAero";
            this.ckDisableAero.Properties.Caption = resources.GetString("ckDisableAero.Properties.Caption");
            this.ckDisableAero.StyleController = this.layoutControl2;
            this.ckDisableAero.CheckedChanged += new System.EventHandler(this.OnAeroChanged);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Image = Properties.Resources.img_remove;
            this.btnRemove.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.StyleController = this.layoutControl2;
            this.btnRemove.Click += new System.EventHandler(this.OnRemoveClick);
            // 
            // gridCameras
            // 
            resources.ApplyResources(this.gridCameras, "gridCameras");
            this.gridCameras.MainView = this.viewCameras;
            this.gridCameras.Name = "gridCameras";
            this.gridCameras.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemPortEdit});
            this.gridCameras.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewCameras});
            // 
            // viewCameras
            // 
            this.viewCameras.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand2,
            this.gridBand3,
            this.gridBand4,
            this.gridBand5});
            this.viewCameras.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colCamName,
            this.colPortNr,
            this.colStatus,
            this.colCCServer,
            this.colSize,
            this.colOffset,
            this.colFramerateConf,
            this.colFramerateAct});
            this.viewCameras.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            styleFormatCondition1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
            styleFormatCondition1.Appearance.Options.UseFont = true;
            styleFormatCondition1.ApplyToRow = true;
            styleFormatCondition1.Column = this.colStatus;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
            this.viewCameras.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
            this.viewCameras.GridControl = this.gridCameras;
            this.viewCameras.Name = "viewCameras";
            this.viewCameras.OptionsBehavior.AutoPopulateColumns = false;
            this.viewCameras.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.viewCameras.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            this.viewCameras.OptionsCustomization.AllowColumnMoving = false;
            this.viewCameras.OptionsCustomization.AllowFilter = false;
            this.viewCameras.OptionsCustomization.AllowGroup = false;
            this.viewCameras.OptionsDetail.AllowZoomDetail = false;
            this.viewCameras.OptionsDetail.EnableMasterViewMode = false;
            this.viewCameras.OptionsDetail.ShowDetailTabs = false;
            this.viewCameras.OptionsDetail.SmartDetailExpand = false;
            this.viewCameras.OptionsFilter.AllowColumnMRUFilterList = false;
            this.viewCameras.OptionsFilter.AllowFilterEditor = false;
            this.viewCameras.OptionsFilter.AllowMRUFilterList = false;
            this.viewCameras.OptionsMenu.EnableColumnMenu = false;
            this.viewCameras.OptionsMenu.EnableFooterMenu = false;
            this.viewCameras.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewCameras.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewCameras.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.viewCameras.OptionsSelection.UseIndicatorForSelection = false;
            this.viewCameras.OptionsView.RowAutoHeight = true;
            this.viewCameras.OptionsView.ShowDetailButtons = false;
            this.viewCameras.OptionsView.ShowGroupPanel = false;
            this.viewCameras.OptionsView.ShowIndicator = false;
            this.viewCameras.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewCameras.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.viewCameras_RowCellStyle);
            this.viewCameras.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.viewCameras_CustomRowCellEdit);
            this.viewCameras.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.viewCameras_ShowingEditor);
            this.viewCameras.HiddenEditor += new System.EventHandler(this.viewCameras_HiddenEditor);
            this.viewCameras.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colCamName);
            this.gridBand1.Columns.Add(this.colPortNr);
            this.gridBand1.VisibleIndex = 0;
            // 
            // colCamName
            // 
            resources.ApplyResources(this.colCamName, "colCamName");
            this.colCamName.FieldName = "CameraName";
            this.colCamName.Name = "colCamName";
            // 
            // colPortNr
            // 
            resources.ApplyResources(this.colPortNr, "colPortNr");
            this.colPortNr.ColumnEdit = this.repItemPortEdit;
            this.colPortNr.FieldName = "DataPort";
            this.colPortNr.Name = "colPortNr";
            // 
            // repItemPortEdit
            // 
            resources.ApplyResources(this.repItemPortEdit, "repItemPortEdit");
            this.repItemPortEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemPortEdit.IsFloatValue = false;
            this.repItemPortEdit.Mask.EditMask = resources.GetString("repItemPortEdit.Mask.EditMask");
            this.repItemPortEdit.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repItemPortEdit.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repItemPortEdit.Name = "repItemPortEdit";
            // 
            // gridBand2
            // 
            this.gridBand2.Columns.Add(this.colStatus);
            this.gridBand2.Columns.Add(this.colCCServer);
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.VisibleIndex = 1;
            // 
            // colCCServer
            // 
            this.colCCServer.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colCCServer.AppearanceCell.ForeColor")));
            this.colCCServer.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.colCCServer, "colCCServer");
            this.colCCServer.FieldName = "DestinationHost";
            this.colCCServer.Name = "colCCServer";
            this.colCCServer.OptionsColumn.AllowEdit = false;
            // 
            // gridBand3
            // 
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.Columns.Add(this.colSize);
            this.gridBand3.Columns.Add(this.colOffset);
            this.gridBand3.VisibleIndex = 2;
            // 
            // colSize
            // 
            this.colSize.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colSize.AppearanceCell.ForeColor")));
            this.colSize.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.colSize, "colSize");
            this.colSize.FieldName = "StrCaptureSize";
            this.colSize.Name = "colSize";
            this.colSize.OptionsColumn.AllowEdit = false;
            // 
            // colOffset
            // 
            this.colOffset.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colOffset.AppearanceCell.ForeColor")));
            this.colOffset.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.colOffset, "colOffset");
            this.colOffset.FieldName = "StrCaptureOffset";
            this.colOffset.Name = "colOffset";
            this.colOffset.OptionsColumn.AllowEdit = false;
            // 
            // gridBand4
            // 
            this.gridBand4.Columns.Add(this.colFramerateConf);
            resources.ApplyResources(this.gridBand4, "gridBand4");
            this.gridBand4.VisibleIndex = 3;
            // 
            // colFramerateConf
            // 
            this.colFramerateConf.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colFramerateConf.AppearanceCell.ForeColor")));
            this.colFramerateConf.AppearanceCell.Options.UseForeColor = true;
            this.colFramerateConf.AppearanceCell.Options.UseTextOptions = true;
            this.colFramerateConf.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colFramerateConf, "colFramerateConf");
            this.colFramerateConf.FieldName = "StrFramerate";
            this.colFramerateConf.Name = "colFramerateConf";
            this.colFramerateConf.OptionsColumn.AllowEdit = false;
            // 
            // gridBand5
            // 
            this.gridBand5.Columns.Add(this.colFramerateAct);
            resources.ApplyResources(this.gridBand5, "gridBand5");
            this.gridBand5.VisibleIndex = 4;
            // 
            // colFramerateAct
            // 
            this.colFramerateAct.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colFramerateAct.AppearanceCell.ForeColor")));
            this.colFramerateAct.AppearanceCell.Options.UseForeColor = true;
            resources.ApplyResources(this.colFramerateAct, "colFramerateAct");
            this.colFramerateAct.DisplayFormat.FormatString = "#";
            this.colFramerateAct.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFramerateAct.FieldName = "ActLoad";
            this.colFramerateAct.Name = "colFramerateAct";
            this.colFramerateAct.OptionsColumn.AllowEdit = false;
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = Properties.Resources.img_add;
            this.btnAdd.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.StyleController = this.layoutControl2;
            this.btnAdd.Click += new System.EventHandler(this.OnAddClick);
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutItemControlAero,
            this.layoutControlItem8,
            this.layoutControlItem9,
            this.layoutControlItem10,
            this.emptySpaceItem4,
            this.layoutControlItem11,
            this.layoutItemAvoidFlashing});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "Root";
            this.layoutControlGroup2.Size = new System.Drawing.Size(756, 277);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutItemControlAero
            // 
            this.layoutItemControlAero.Control = this.ckDisableAero;
            this.layoutItemControlAero.Location = new System.Drawing.Point(0, 0);
            this.layoutItemControlAero.Name = "layoutItemControlAero";
            this.layoutItemControlAero.Size = new System.Drawing.Size(736, 23);
            this.layoutItemControlAero.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemControlAero.TextVisible = false;
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.gridCameras;
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 46);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(706, 211);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.btnAdd;
            this.layoutControlItem9.Location = new System.Drawing.Point(706, 46);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(30, 26);
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.btnRemove;
            this.layoutControlItem10.Location = new System.Drawing.Point(706, 72);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(30, 26);
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(706, 98);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(30, 133);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.btnApply;
            this.layoutControlItem11.Location = new System.Drawing.Point(706, 231);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(30, 26);
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;
            // 
            // layoutItemAvoidFlashing
            // 
            this.layoutItemAvoidFlashing.Control = this.ckAvoidFlickering;
            this.layoutItemAvoidFlashing.Location = new System.Drawing.Point(0, 23);
            this.layoutItemAvoidFlashing.Name = "layoutItemAvoidFlashing";
            this.layoutItemAvoidFlashing.Size = new System.Drawing.Size(736, 23);
            this.layoutItemAvoidFlashing.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemAvoidFlashing.TextVisible = false;
            // 
            // gbStatus
            // 
            this.gbStatus.Controls.Add(this.layoutControl1);
            resources.ApplyResources(this.gbStatus, "gbStatus");
            this.gbStatus.Name = "gbStatus";
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.lbServiceStatus);
            this.layoutControl1.Controls.Add(this.numPortNr);
            this.layoutControl1.Controls.Add(this.btnStop);
            this.layoutControl1.Controls.Add(this.btnStart);
            this.layoutControl1.Controls.Add(this.lbPort);
            this.layoutControl1.Controls.Add(this.ckAutoStart);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(2811, 198, 250, 350);
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // lbServiceStatus
            // 
            this.lbServiceStatus.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("lbServiceStatus.Appearance.BackColor")));
            this.lbServiceStatus.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbServiceStatus.Appearance.Font")));
            this.lbServiceStatus.Appearance.Options.UseBackColor = true;
            this.lbServiceStatus.Appearance.Options.UseFont = true;
            this.lbServiceStatus.Appearance.Options.UseTextOptions = true;
            this.lbServiceStatus.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.lbServiceStatus, "lbServiceStatus");
            this.lbServiceStatus.Name = "lbServiceStatus";
            this.lbServiceStatus.StyleController = this.layoutControl1;
            // 
            // numPortNr
            // 
            resources.ApplyResources(this.numPortNr, "numPortNr");
            this.numPortNr.Name = "numPortNr";
            this.numPortNr.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("numPortNr.Properties.Buttons"))))});
            this.numPortNr.Properties.IsFloatValue = false;
            this.numPortNr.Properties.Mask.EditMask = resources.GetString("numPortNr.Properties.Mask.EditMask");
            this.numPortNr.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPortNr.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPortNr.StyleController = this.layoutControl1;
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Image = Properties.Resources.media_stop_16;
            this.btnStop.Name = "btnStop";
            this.btnStop.StyleController = this.layoutControl1;
            this.btnStop.Click += new System.EventHandler(this.OnStopClick);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.AutoWidthInLayoutControl = true;
            this.btnStart.Image = Properties.Resources.media_play_16;
            this.btnStart.Name = "btnStart";
            this.btnStart.StyleController = this.layoutControl1;
            this.btnStart.Click += new System.EventHandler(this.OnStartClick);
            // 
            // lbPort
            // 
            resources.ApplyResources(this.lbPort, "lbPort");
            this.lbPort.Name = "lbPort";
            this.lbPort.StyleController = this.layoutControl1;
            // 
            // ckAutoStart
            // 
            resources.ApplyResources(this.ckAutoStart, "ckAutoStart");
            this.ckAutoStart.Image = null;
            this.ckAutoStart.Name = "ckAutoStart";
            this.ckAutoStart.Properties.Caption = resources.GetString("ckAutoStart.Properties.Caption");
            this.ckAutoStart.StyleController = this.layoutControl1;
            this.ckAutoStart.CheckedChanged += new System.EventHandler(this.OnAutoStartChanged);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.emptySpaceItem1,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.emptySpaceItem2,
            this.emptySpaceItem3,
            this.layoutControlItem6});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(756, 86);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.lbServiceStatus;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(202, 34);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.lbPort;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 34);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(28, 32);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.numPortNr;
            this.layoutControlItem3.Location = new System.Drawing.Point(28, 34);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(174, 32);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(202, 0);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(10, 0);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(10, 66);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.btnStart;
            this.layoutControlItem4.Location = new System.Drawing.Point(212, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(56, 26);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.btnStop;
            this.layoutControlItem5.Location = new System.Drawing.Point(212, 26);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(56, 26);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(212, 52);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(56, 14);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(268, 0);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(10, 0);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(10, 66);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.ckAutoStart;
            this.layoutControlItem6.Location = new System.Drawing.Point(278, 0);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(458, 66);
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // tabLog
            // 
            this.tabLog.Caption = "Event log";
            this.tabLog.Controls.Add(this.gridLog);
            this.tabLog.Image = Properties.Resources.img_book;
            this.tabLog.ItemShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabLog.Name = "tabLog";
            resources.ApplyResources(this.tabLog, "tabLog");
            this.tabLog.PageText = "Event log";
            this.tabLog.Properties.ShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            // 
            // gridLog
            // 
            resources.ApplyResources(this.gridLog, "gridLog");
            this.gridLog.MainView = this.viewLog;
            this.gridLog.Name = "gridLog";
            this.gridLog.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.stampEditLog,
            this.memoEditLog});
            this.gridLog.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewLog});
            // 
            // viewLog
            // 
            this.viewLog.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.viewLog.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLogLevel,
            this.colLogStamp,
            this.colLogMessage});
            this.viewLog.GridControl = this.gridLog;
            this.viewLog.Name = "viewLog";
            this.viewLog.OptionsBehavior.AutoPopulateColumns = false;
            this.viewLog.OptionsBehavior.AutoSelectAllInEditor = false;
            this.viewLog.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.viewLog.OptionsBehavior.Editable = false;
            this.viewLog.OptionsBehavior.SmartVertScrollBar = false;
            this.viewLog.OptionsCustomization.AllowColumnMoving = false;
            this.viewLog.OptionsCustomization.AllowFilter = false;
            this.viewLog.OptionsCustomization.AllowGroup = false;
            this.viewLog.OptionsDetail.AllowZoomDetail = false;
            this.viewLog.OptionsDetail.EnableMasterViewMode = false;
            this.viewLog.OptionsDetail.ShowDetailTabs = false;
            this.viewLog.OptionsDetail.SmartDetailExpand = false;
            this.viewLog.OptionsFilter.AllowColumnMRUFilterList = false;
            this.viewLog.OptionsFilter.AllowFilterEditor = false;
            this.viewLog.OptionsFilter.AllowMRUFilterList = false;
            this.viewLog.OptionsMenu.EnableColumnMenu = false;
            this.viewLog.OptionsMenu.EnableFooterMenu = false;
            this.viewLog.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewLog.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewLog.OptionsSelection.UseIndicatorForSelection = false;
            this.viewLog.OptionsView.RowAutoHeight = true;
            this.viewLog.OptionsView.ShowDetailButtons = false;
            this.viewLog.OptionsView.ShowGroupPanel = false;
            this.viewLog.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewLog.OptionsView.ShowIndicator = false;
            this.viewLog.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewLog.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewLog.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colLogStamp, DevExpress.Data.ColumnSortOrder.Descending)});
            this.viewLog.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridLogger_CustomDrawCell);
            // 
            // colLogLevel
            // 
            resources.ApplyResources(this.colLogLevel, "colLogLevel");
            this.colLogLevel.FieldName = "Type";
            this.colLogLevel.Name = "colLogLevel";
            this.colLogLevel.OptionsColumn.AllowFocus = false;
            // 
            // colLogStamp
            // 
            this.colLogStamp.AppearanceCell.Options.UseTextOptions = true;
            this.colLogStamp.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colLogStamp.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.colLogStamp, "colLogStamp");
            this.colLogStamp.ColumnEdit = this.stampEditLog;
            this.colLogStamp.FieldName = "Stamp";
            this.colLogStamp.Name = "colLogStamp";
            this.colLogStamp.OptionsColumn.AllowFocus = false;
            // 
            // stampEditLog
            // 
            this.stampEditLog.DisplayFormat.FormatString = "G";
            this.stampEditLog.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.stampEditLog.Name = "stampEditLog";
            // 
            // colLogMessage
            // 
            resources.ApplyResources(this.colLogMessage, "colLogMessage");
            this.colLogMessage.ColumnEdit = this.memoEditLog;
            this.colLogMessage.FieldName = "Message";
            this.colLogMessage.Name = "colLogMessage";
            this.colLogMessage.OptionsColumn.AllowFocus = false;
            // 
            // memoEditLog
            // 
            this.memoEditLog.Name = "memoEditLog";
            this.memoEditLog.ScrollBars = System.Windows.Forms.ScrollBars.None;
            // 
            // tabPda
            // 
            this.tabPda.Caption = "qualeliaPDA communication";
            this.tabPda.Controls.Add(this.grpPdaConnections);
            this.tabPda.Controls.Add(this.grpPdaConfig);
            this.tabPda.Image = Properties.Resources.img_pda;
            this.tabPda.ItemShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabPda.Name = "tabPda";
            resources.ApplyResources(this.tabPda, "tabPda");
            this.tabPda.PageText = "qualeliaPDA communication";
            this.tabPda.Properties.ShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            // 
            // grpPdaConnections
            // 
            resources.ApplyResources(this.grpPdaConnections, "grpPdaConnections");
            this.grpPdaConnections.Controls.Add(this.gridPdaConnections);
            this.grpPdaConnections.Name = "grpPdaConnections";
            // 
            // gridPdaConnections
            // 
            resources.ApplyResources(this.gridPdaConnections, "gridPdaConnections");
            this.gridPdaConnections.MainView = this.gridViewPdaConnections;
            this.gridPdaConnections.Name = "gridPdaConnections";
            this.gridPdaConnections.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPdaConnections});
            // 
            // gridViewPdaConnections
            // 
            this.gridViewPdaConnections.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAddress,
            this.colPort,
            this.colSamplePeriod,
            this.colSent,
            this.colDropped});
            this.gridViewPdaConnections.GridControl = this.gridPdaConnections;
            this.gridViewPdaConnections.Name = "gridViewPdaConnections";
            this.gridViewPdaConnections.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridViewPdaConnections.OptionsBehavior.Editable = false;
            this.gridViewPdaConnections.OptionsBehavior.SmartVertScrollBar = false;
            this.gridViewPdaConnections.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewPdaConnections.OptionsCustomization.AllowFilter = false;
            this.gridViewPdaConnections.OptionsCustomization.AllowGroup = false;
            this.gridViewPdaConnections.OptionsDetail.AllowZoomDetail = false;
            this.gridViewPdaConnections.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewPdaConnections.OptionsDetail.ShowDetailTabs = false;
            this.gridViewPdaConnections.OptionsDetail.SmartDetailExpand = false;
            this.gridViewPdaConnections.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewPdaConnections.OptionsFilter.AllowFilterEditor = false;
            this.gridViewPdaConnections.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewPdaConnections.OptionsMenu.EnableColumnMenu = false;
            this.gridViewPdaConnections.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPdaConnections.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPdaConnections.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewPdaConnections.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewPdaConnections.OptionsView.RowAutoHeight = true;
            this.gridViewPdaConnections.OptionsView.ShowDetailButtons = false;
            this.gridViewPdaConnections.OptionsView.ShowGroupPanel = false;
            this.gridViewPdaConnections.OptionsView.ShowIndicator = false;
            // 
            // colAddress
            // 
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.FieldName = "Address";
            this.colAddress.Name = "colAddress";
            // 
            // colPort
            // 
            resources.ApplyResources(this.colPort, "colPort");
            this.colPort.FieldName = "PortNr";
            this.colPort.Name = "colPort";
            // 
            // colSamplePeriod
            // 
            resources.ApplyResources(this.colSamplePeriod, "colSamplePeriod");
            this.colSamplePeriod.FieldName = "SamplePeriod";
            this.colSamplePeriod.Name = "colSamplePeriod";
            // 
            // colSent
            // 
            resources.ApplyResources(this.colSent, "colSent");
            this.colSent.FieldName = "SentPackets";
            this.colSent.Name = "colSent";
            // 
            // colDropped
            // 
            resources.ApplyResources(this.colDropped, "colDropped");
            this.colDropped.FieldName = "DroppedPackets";
            this.colDropped.Name = "colDropped";
            // 
            // grpPdaConfig
            // 
            resources.ApplyResources(this.grpPdaConfig, "grpPdaConfig");
            this.grpPdaConfig.Controls.Add(this.layoutControl3);
            this.grpPdaConfig.Name = "grpPdaConfig";
            // 
            // layoutControl3
            // 
            this.layoutControl3.AllowCustomization = false;
            this.layoutControl3.Controls.Add(this.btnPdaApply);
            this.layoutControl3.Controls.Add(this.ckEnablePda);
            this.layoutControl3.Controls.Add(this.numPdaPort);
            this.layoutControl3.Controls.Add(this.lblPdaPort);
            resources.ApplyResources(this.layoutControl3, "layoutControl3");
            this.layoutControl3.Name = "layoutControl3";
            this.layoutControl3.Root = this.layoutControlGroup3;
            // 
            // btnPdaApply
            // 
            resources.ApplyResources(this.btnPdaApply, "btnPdaApply");
            this.btnPdaApply.Name = "btnPdaApply";
            this.btnPdaApply.StyleController = this.layoutControl3;
            this.btnPdaApply.Click += new System.EventHandler(this.btnPdaApply_Click);
            // 
            // ckEnablePda
            // 
            resources.ApplyResources(this.ckEnablePda, "ckEnablePda");
            this.ckEnablePda.Name = "ckEnablePda";
            this.ckEnablePda.Properties.Caption = resources.GetString("ckEnablePda.Properties.Caption");
            this.ckEnablePda.StyleController = this.layoutControl3;
            this.ckEnablePda.EditValueChanged += new System.EventHandler(this.PDAConfig_ValueChanged);
            // 
            // numPdaPort
            // 
            resources.ApplyResources(this.numPdaPort, "numPdaPort");
            this.numPdaPort.Name = "numPdaPort";
            this.numPdaPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("numPdaPort.Properties.Buttons"))))});
            this.numPdaPort.Properties.IsFloatValue = false;
            this.numPdaPort.Properties.Mask.EditMask = resources.GetString("numPdaPort.Properties.Mask.EditMask");
            this.numPdaPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPdaPort.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPdaPort.StyleController = this.layoutControl3;
            this.numPdaPort.EditValueChanged += new System.EventHandler(this.PDAConfig_ValueChanged);
            // 
            // lblPdaPort
            // 
            resources.ApplyResources(this.lblPdaPort, "lblPdaPort");
            this.lblPdaPort.Name = "lblPdaPort";
            this.lblPdaPort.StyleController = this.layoutControl3;
            // 
            // layoutControlGroup3
            // 
            this.layoutControlGroup3.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem7,
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.layoutControlItem14});
            this.layoutControlGroup3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup3.Name = "layoutControlGroup3";
            this.layoutControlGroup3.Size = new System.Drawing.Size(756, 94);
            this.layoutControlGroup3.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.lblPdaPort;
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 23);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(28, 24);
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.numPdaPort;
            this.layoutControlItem12.Location = new System.Drawing.Point(28, 23);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(708, 24);
            this.layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem12.TextVisible = false;
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.ckEnablePda;
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(736, 23);
            this.layoutControlItem13.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem13.TextVisible = false;
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.Control = this.btnPdaApply;
            this.layoutControlItem14.ControlAlignment = System.Drawing.ContentAlignment.TopRight;
            this.layoutControlItem14.Location = new System.Drawing.Point(0, 47);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new System.Drawing.Size(736, 27);
            this.layoutControlItem14.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem14.TextVisible = false;
            // 
            // tabSecurity
            // 
            this.tabSecurity.Caption = "Security";
            this.tabSecurity.Controls.Add(this.grpSecurity);
            this.tabSecurity.Image = Properties.Resources.img_lock;
            this.tabSecurity.ItemShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            this.tabSecurity.Name = "tabSecurity";
            this.tabSecurity.PageText = "Security";
            this.tabSecurity.Properties.ShowMode = DevExpress.XtraBars.Navigation.ItemShowMode.ImageAndText;
            resources.ApplyResources(this.tabSecurity, "tabSecurity");
            // 
            // grpSecurity
            // 
            resources.ApplyResources(this.grpSecurity, "grpSecurity");
            this.grpSecurity.Controls.Add(this.layoutControl4);
            this.grpSecurity.Name = "grpSecurity";
            // 
            // layoutControl4
            // 
            this.layoutControl4.AllowCustomization = false;
            this.layoutControl4.Controls.Add(this.grpMode);
            this.layoutControl4.Controls.Add(this.ckEnablePassword);
            this.layoutControl4.Controls.Add(this.btnChangePassword);
            resources.ApplyResources(this.layoutControl4, "layoutControl4");
            this.layoutControl4.Name = "layoutControl4";
            this.layoutControl4.Root = this.layoutControlGroup4;
            // 
            // grpMode
            // 
            this.grpMode.Controls.Add(this.labelControl1);
            this.grpMode.Controls.Add(this.rbReadOnly);
            this.grpMode.Controls.Add(this.rbConfigurable);
            resources.ApplyResources(this.grpMode, "grpMode");
            this.grpMode.Name = "grpMode";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.StyleController = this.layoutControl1;
            // 
            // rbReadOnly
            // 
            resources.ApplyResources(this.rbReadOnly, "rbReadOnly");
            this.rbReadOnly.Name = "rbReadOnly";
            this.rbReadOnly.TabStop = true;
            this.rbReadOnly.UseVisualStyleBackColor = true;
            this.rbReadOnly.CheckedChanged += new System.EventHandler(this.rbReadOnly_CheckedChanged);
            // 
            // rbConfigurable
            // 
            resources.ApplyResources(this.rbConfigurable, "rbConfigurable");
            this.rbConfigurable.Name = "rbConfigurable";
            this.rbConfigurable.TabStop = true;
            this.rbConfigurable.UseVisualStyleBackColor = true;
            this.rbConfigurable.CheckedChanged += new System.EventHandler(this.rbConfigurable_CheckedChanged);
            // 
            // ckEnablePassword
            // 
            resources.ApplyResources(this.ckEnablePassword, "ckEnablePassword");
            this.ckEnablePassword.Name = "ckEnablePassword";
            this.ckEnablePassword.Properties.Caption = resources.GetString("ckEnablePassword.Properties.Caption");
            this.ckEnablePassword.StyleController = this.layoutControl4;
            this.ckEnablePassword.CheckedChanged += new System.EventHandler(this.ckEnablePassword_CheckedChanged);
            // 
            // btnChangePassword
            // 
            resources.ApplyResources(this.btnChangePassword, "btnChangePassword");
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.StyleController = this.layoutControl4;
            this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
            // 
            // layoutControlGroup4
            // 
            this.layoutControlGroup4.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup4.GroupBordersVisible = false;
            this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem17,
            this.layoutControlItem18,
            this.layoutControlItem19,
            this.layoutControlItem16});
            this.layoutControlGroup4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup4.Name = "layoutControlGroup4";
            this.layoutControlGroup4.Size = new System.Drawing.Size(756, 122);
            this.layoutControlGroup4.TextVisible = false;
            // 
            // layoutControlItem17
            // 
            this.layoutControlItem17.Control = this.ckEnablePassword;
            this.layoutControlItem17.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem17.Name = "layoutControlItem17";
            this.layoutControlItem17.Size = new System.Drawing.Size(100, 26);
            this.layoutControlItem17.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem17.TextVisible = false;
            // 
            // layoutControlItem18
            // 
            this.layoutControlItem18.Control = this.btnChangePassword;
            this.layoutControlItem18.Location = new System.Drawing.Point(100, 0);
            this.layoutControlItem18.Name = "layoutControlItem18";
            this.layoutControlItem18.Size = new System.Drawing.Size(100, 26);
            this.layoutControlItem18.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem18.TextVisible = false;
            // 
            // layoutControlItem19
            // 
            this.layoutControlItem19.Location = new System.Drawing.Point(200, 0);
            this.layoutControlItem19.Name = "layoutControlItem19";
            this.layoutControlItem19.Size = new System.Drawing.Size(536, 26);
            this.layoutControlItem19.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem19.TextVisible = false;
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.grpMode;
            this.layoutControlItem16.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(736, 76);
            this.layoutControlItem16.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem16.TextVisible = false;
            // 
            // diagTimer
            // 
            this.diagTimer.Interval = 1000;
            this.diagTimer.Tick += new System.EventHandler(this.OnDiagTimerTick);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(232, 0);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(504, 66);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // connTimer
            // 
            this.connTimer.Interval = 500;
            this.connTimer.Tick += new System.EventHandler(this.OnConnTimerTick);
            // 
            // StatusForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlMain);
            this.Name = "StatusForm";
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMain)).EndInit();
            this.tabControlMain.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbCameraList)).EndInit();
            this.gbCameraList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ckAvoidFlickering.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckDisableAero.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCameras)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCameras)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemPortEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemControlAero)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAvoidFlashing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbStatus)).EndInit();
            this.gbStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numPortNr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAutoStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            this.tabLog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stampEditLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditLog)).EndInit();
            this.tabPda.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpPdaConnections)).EndInit();
            this.grpPdaConnections.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridPdaConnections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPdaConnections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPdaConfig)).EndInit();
            this.grpPdaConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl3)).EndInit();
            this.layoutControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ckEnablePda.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPdaPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            this.tabSecurity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSecurity)).EndInit();
            this.grpSecurity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl4)).EndInit();
            this.layoutControl4.ResumeLayout(false);
            this.grpMode.ResumeLayout(false);
            this.grpMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ckEnablePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

}
