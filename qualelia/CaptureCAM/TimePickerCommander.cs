/*
 * Drives a date-time picker control with synthetic keystrokes: a right arrow moves to the next
 * date or time part, and numpad digits type values. Each action first asks the setPickerFocus
 * callback to focus the picker. It then either posts key messages to the picker's window handle on
 * the picker's UI thread, or injects global keyboard events through keybd_event, as useWinMessage
 * chooses. The control is either passed in directly or fetched lazily from a callback. All errors
 * are logged rather than thrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    public class TimePickerCommander : IDatetimePickerCommander
    {
        private const int WM_KEYUP = 0x0101;
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_RIGHT = 0x27;
        private const int VK_NUMPAD0 = 0x60;

        private const int KEYEVENTF_KEYUP = 0x0002;
        private const string SENDKEYS_RIGHT = "{RIGHT}";

        private Control _picker;
        private Func<bool> setPickerFocus;
        private Action raiseValueUpdated;
        private Func<Control> getPickerControl;

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// PostMessage queues the messages and returns without waiting for the control to handle
        /// them; with sendKeyUpOnly set, only the key-up is posted.
        /// </summary>
        public void SendKeyPressMessage(IntPtr hControl, int key, bool sendKeyUpOnly = false)
        {
            if (!sendKeyUpOnly)
                PostMessage(hControl, WM_KEYDOWN, new IntPtr(key), IntPtr.Zero);
            PostMessage(hControl, WM_KEYUP, new IntPtr(key), IntPtr.Zero);
        }

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo = 0);

        /// <summary>
        /// Injects a key press and release through the system input stream, so the keystroke
        /// reaches whichever window has focus rather than a chosen handle.
        /// </summary>
        public void SendKeyboardEvent(int vKey)
        {
            keybd_event((byte)vKey, 0, 0, 0);
            keybd_event((byte)vKey, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// Resolves the control from getPickerControl on first use and caches it; a null result is
        /// retried on the next access.
        /// </summary>
        private Control Picker
        {
            get
            {
                if (_picker == null && getPickerControl != null)
                    _picker = getPickerControl();
                return _picker;
            }
        }
        bool _useWinMessage = true;

        /// <summary>
        /// Throws when dtpControl is null; the focus and update callbacks may be null, in which
        /// case they are skipped.
        /// </summary>
        public TimePickerCommander(Control dtpControl, Func<bool> setFocusAction, Action valueUpdatedAction, bool useWinMessage)
        {
            if (dtpControl == null)
            {
                throw new Exception("Unreferenced picker control passed");
            }

            _picker = dtpControl;
            setPickerFocus = setFocusAction;
            raiseValueUpdated = valueUpdatedAction;
            _useWinMessage = useWinMessage;
        }

        public TimePickerCommander(Control dtpControl, Func<bool> setFocusAction, Action valueUpdatedAction)
            :this(dtpControl, setFocusAction, valueUpdatedAction, true)
        {
        }


        /// <summary>
        /// The control is resolved lazily through Picker, so it need not exist yet when the
        /// commander is created.
        /// </summary>
        public TimePickerCommander(Func<Control> getPickerControlAction, Func<bool> setFocusAction, Action valueUpdatedAction, bool useWinMessage)
        {
            getPickerControl = getPickerControlAction;
            if (getPickerControlAction == null)
            {
                throw new Exception("Unreferenced picker control function passed");
            }

            setPickerFocus = setFocusAction;
            raiseValueUpdated = valueUpdatedAction;
            _useWinMessage = useWinMessage;
        }

        public TimePickerCommander(Func<Control> getPickerControlAction, Func<bool> setFocusAction, Action valueUpdatedAction)
            : this(getPickerControlAction, setFocusAction, valueUpdatedAction, true)
        {
        }

        /// <summary>
        /// Does nothing unless setPickerFocus exists and reports success, so a null callback, or a
        /// prior Dispose call, stops arrow keys.
        /// </summary>
        public void FocusNextPickerPart()
        {
            try
            {
                bool bFocused = false;
                if (setPickerFocus != null)
                    bFocused = setPickerFocus();
                if (!bFocused)
                    return;

                if (_useWinMessage)
                {
                    var picker = Picker;
                    // Invoke runs the post on the control's thread; if no handle has been created
                    // yet, the key is dropped.
                    if (picker != null && picker.IsHandleCreated)
                        picker.Invoke(new Action(() =>
                        {
                            SendKeyPressMessage(picker.Handle, VK_RIGHT);
                        }));
                }
                else
                {
                    SendKeyboardEvent(VK_RIGHT);
                }

            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex);
            }
        }

        public void ProcessNewValue()
        {
            try
            {
                // Focuses the picker first, then raises the value-updated callback; the focus
                // result is ignored here.
                if (setPickerFocus != null)
                    setPickerFocus();
                if (raiseValueUpdated != null)
                    raiseValueUpdated();

            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex);
            }
        }

        public void SendKeyboardInputToPicker(int number)
        {
            try
            {
                if (setPickerFocus != null)
                    setPickerFocus();

                // Focus is requested even for out-of-range numbers, but only 0 to 9 are sent.
                // Example: 7 becomes key code 0x60 + 7 = 0x67.
                if (number < 0 || number >= 10)    //we have only numbers 0..9
                    return;

                if (_useWinMessage)
                {
                    var picker = Picker;
                    if (picker != null && picker.IsHandleCreated)
                    {
                        int keyCode = VK_NUMPAD0 + number;
                        picker.Invoke(new Action(() =>
                        {
                            // With window messages only a key-up is posted for a digit, while the
                            // keyboard-event path sends both the key-down and the key-up.
                            SendKeyPressMessage(picker.Handle, keyCode, true);
                        }));
                    }
                }
                else
                {
                    SendKeyboardEvent(VK_NUMPAD0 + number);
                }


            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex);
            }
        }

        /// <summary>
        /// Clears the focus and control-lookup callbacks; the cached control and the update
        /// callback are kept.
        /// </summary>
        public void Dispose()
        {
            setPickerFocus = null;
            getPickerControl = null;
        }
    }
}
