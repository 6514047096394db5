/*
 * Test harness shared by the HMI tests. A single background STA thread is started once and then
 * runs jobs queued in uiJobs, one after another. Each RunningApp queues a job that builds a
 * StatusContext and runs its message loop, and the hidden Control created on that thread carries
 * Invoke calls into whichever loop is running. Dispose exits the loop and resets the PDA link and
 * the camera manager. The static helpers reset registry settings, pick free ports, poll
 * conditions, and read or write newline-framed UTF-8 lines.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using qualelia.CaptureCAM.HMI;
using qualelia.CaptureCAM.HMI.PDA;
using qualelia.CaptureCAM.HMI.ViewModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace garreNix_ScreenCam.Tests
{
    /// <summary>
    /// Runs the HMI as Program.Main does: a StatusContext in a message loop on an STA thread.
    /// All runs share one thread, since Mono ends the message loop of only the first UI thread.
    /// </summary>
    public sealed class RunningApp : IDisposable
    {
        /// <summary>
        /// The UI thread consumes these jobs in order, so a second RunningApp's job starts only
        /// after the first one's Application.Run has returned.
        /// </summary>
        private static readonly BlockingCollection<Action> uiJobs = new BlockingCollection<Action>();
        /// <summary>
        /// Created on the UI thread; Invoke and BeginInvoke through it run delegates on that
        /// thread.
        /// </summary>
        private static Control invoker;
        /// <summary>
        /// Set when this run's job finishes, either after a failed start or after the loop has
        /// ended and the context has been disposed.
        /// </summary>
        private readonly ManualResetEventSlim ended = new ManualResetEventSlim();

        public RunningApp(bool showForm = false)
        {
            // The lock ensures that only the first caller starts the UI thread.
            lock (uiJobs)
            {
                if (invoker == null)
                    invoker = StartUiThread();
            }
            Exception error = null;
            var ready = new ManualResetEventSlim();
            // ready is set in finally whether construction succeeds or fails, so the constructor
            // never waits forever; a caught exception is rethrown on the test thread.
            uiJobs.Add(() =>
            {
                try
                {
                    Context = new StatusContext(showForm, false, null);
                }
                catch (Exception ex)
                {
                    error = ex;
                    ended.Set();
                    return;
                }
                finally
                {
                    ready.Set();
                }
                // Blocks the UI thread's job loop until the context exits its thread.
                Application.Run(Context);
                Context.Dispose();
                ended.Set();
            });
            ready.Wait();
            if (error != null)
                throw new InvalidOperationException("The HMI did not start", error);
        }

        private static Control StartUiThread()
        {
            Control control = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                control = new Control();
                // Forces the window handle so that Invoke on this control works before any form
                // exists.
                control.CreateControl();
                ready.Set();
                foreach (var job in uiJobs.GetConsumingEnumerable())
                    job();
            });
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive.
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            return control;
        }

        public StatusContext Context { get; private set; }

        /// <summary>
        /// Single throws unless exactly one StatusForm is open.
        /// </summary>
        public StatusForm Form => Invoke(() => Application.OpenForms.OfType<StatusForm>().Single());

        /// <summary>
        /// Control.Invoke blocks until the delegate has run on the UI thread and returns its
        /// result, which is cast back to T.
        /// </summary>
        public T Invoke<T>(Func<T> func) => (T)invoker.Invoke(func);

        public void Invoke(Action action) => invoker.Invoke(action);

        public void BeginInvoke(Action action) => invoker.BeginInvoke(action);

        /// <summary>
        /// Searches the form's whole control tree; the name must match exactly one control.
        /// </summary>
        public T Find<T>(string name) where T : Control => Invoke(() => (T)Form.Controls.Find(name, true).Single());

        public void Dispose()
        {
            // ExitThread makes Application.Run return; the test then waits up to 20 s for the job
            // to end.
            Invoke(() => Context.ExitThread());
            Assert.True(ended.Wait(20000), "the HMI ended");
            // The PDA singleton and the camera manager outlive the context, so they are stopped
            // and given an empty camera list before the next run.
            PdaComm.Instance.Stop();
            CHMICamManager.Instance.ConfigureCameras(new List<HMICameraInfo>(), false, (list, camera) => { });
        }

        /// <summary>
        /// Settings as after an install: nothing saved, every port free.
        /// </summary>
        public static void ResetSettings()
        {
            // Passing false means no error is raised when the key or value is absent.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\qualelia", false);
            using (var run = Registry.CurrentUser.CreateSubKey(RegistryHelper.RunKeyPath))
                run.DeleteValue(StatusContext.AppName, false);
            // New free ports keep the service and PDA ports clear of anything bound by earlier
            // tests.
            RegistryHelper.SetPortNr(FreePort());
            RegistryHelper.SetPdaPortNr(FreePort());
        }

        public static int FreePort()
        {
            // Port 0 lets the OS choose a free port, which is read back and then released.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static void WaitUntil(Func<bool> condition, string what, int milliseconds = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            // Polls every 50 ms, and the assertion fails the test with the description once the
            // deadline passes.
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting until " + what);
                Thread.Sleep(50);
            }
        }

        public static T WaitFor<T>(Func<T> find, string what) where T : class
        {
            T found = null;
            // The condition captures each result, so the first non-null one is returned.
            WaitUntil(() => (found = find()) != null, what);
            return found;
        }

        public static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            int b;
            // Reads byte by byte up to a newline, which is dropped; a carriage return would stay
            // in the line.
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                line.Add((byte)b);
            // Returns null only at end of stream with nothing read; a last line without a newline
            // is still returned.
            return b < 0 && line.Count == 0 ? null : Encoding.UTF8.GetString(line.ToArray());
        }

        public static void WriteLine(Stream stream, string line)
        {
            var bytes = Encoding.UTF8.GetBytes(line + "\n");
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
