using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace qualelia.CaptureCAM.HMI
{
    /// <summary>
    /// Posts window messages the way Windows' PostMessage does: the call returns at once and the
    /// message reaches the window's WndProc later, on the thread that created the window. It needs
    /// no user32, so it works under Mono too.
    /// </summary>
    public static class Messager
    {
        private static readonly Dictionary<IntPtr, KeyValuePair<SynchronizationContext, Action<Message>>> windows =
            new Dictionary<IntPtr, KeyValuePair<SynchronizationContext, Action<Message>>>();

        /// <summary>
        /// Called on the window's own thread once its handle exists.
        /// </summary>
        internal static void Register(IntPtr hWnd, Action<Message> wndProc)
        {
            lock (windows)
            {
                windows[hWnd] = new KeyValuePair<SynchronizationContext, Action<Message>>(new WindowsFormsSynchronizationContext(), wndProc);
            }
        }

        internal static void Unregister(IntPtr hWnd)
        {
            lock (windows)
            {
                windows.Remove(hWnd);
            }
        }

        /// <summary>
        /// Returns false when no window with that handle is registered.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            KeyValuePair<SynchronizationContext, Action<Message>> window;
            lock (windows)
            {
                if (!windows.TryGetValue(hWnd, out window))
                    return false;
            }
            window.Key.Post(state => window.Value(Message.Create(hWnd, msg, wParam, lParam)), null);
            return true;
        }
    }
}
