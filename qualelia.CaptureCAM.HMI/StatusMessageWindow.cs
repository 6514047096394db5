using System;
using System.Windows.Forms;

namespace qualelia.CaptureCAM.HMI
{
    /// <summary>
    /// A message-only window on the UI thread that receives the manager's status updates.
    /// </summary>
    public class StatusMessageWindow : NativeWindow
    {
        public const int WM_UPDATE_MGR_STATUS = 0x0400 + 1;
        private const int WM_DISPLAYCHANGE = 0x007E;

        private readonly StatusContext context;

        /// <summary>
        /// The handle of the status window, once created.
        /// </summary>
        public static IntPtr WM_HWND { get; private set; }

        public StatusMessageWindow(StatusContext context)
        {
            this.context = context;
        }

        public override void CreateHandle(CreateParams cp)
        {
            // Under Mono a window needs a caption.
            if (cp.Caption == null)
                cp.Caption = StatusContext.AppName;
            base.CreateHandle(cp);
            WM_HWND = Handle;
            Messager.Register(Handle, m => WndProc(ref m));
        }

        public override void DestroyHandle()
        {
            Messager.Unregister(Handle);
            WM_HWND = IntPtr.Zero;
            try
            {
                base.DestroyHandle();
            }
            catch (InvalidCastException)
            {
                // Mono's X11 driver takes every window for a control's while destroying it.
                ReleaseHandle();
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_UPDATE_MGR_STATUS)
            {
                // Unpacks what StatusContext.SendUpdateMgrStatus packed: status in bits 16 and up,
                // refresh flag in bit 0.
                int value = m.LParam.ToInt32();
                context.UpdateMgrStatus(value >> 16, (value & 1) != 0);
                return;
            }
            if (m.Msg == WM_DISPLAYCHANGE)
                context.OnDisplayChange();
            base.WndProc(ref m);
        }
    }
}
