/*
 * Tests the start-up and persistence of the HMI: the default camera saved on first run,
 * command-line parsing, the password cipher, registry round trips of settings and cameras, status
 * posts from other threads, and the log grid and file. Each test resets the settings. Tests that
 * need the window pass true to RunningApp and read UI values through Invoke.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.CaptureCAM.Config;
using qualelia.CaptureCAM.HMI;
using qualelia.Logging;
using Xunit;
using static garreNix_ScreenCam.Tests.RunningApp;

namespace garreNix_ScreenCam.Tests
{
    public class StartTests
    {
        public StartTests()
        {
            ResetSettings();
        }

        [Fact]
        public void TheFirstStartSavesOneDefaultCameraAndALaterStartKeepsAnEmptyList()
        {
            using (var app = new RunningApp())
            {
                // On first run exactly one camera is created, applied and saved, with data port
                // 9700.
                var camera = Assert.Single(app.Context.GetCameras());
                Assert.Equal("ScreenCam 1", camera.CameraName);
                Assert.Equal(9700, camera.DataPort);
                Assert.True(camera.IsApplied);
                List<HMICameraInfo> saved;
                RegistryHelper.LoadFromRegistry(out saved);
                Assert.Equal(9700, Assert.Single(saved).DataPort);

                // Removing the camera saves an empty list, and the second start must keep that
                // list instead of adding the default camera again.
                app.Invoke(() => app.Context.RemoveCamId(camera.CameraIndex));
            }

            using (var app = new RunningApp())
            {
                // Waits half a second so that any camera the start would add has appeared before
                // the empty list is checked.
                Thread.Sleep(500);
                Assert.Empty(app.Context.GetCameras());
            }
        }

        [Fact]
        public void TheCommandLineIsParsed()
        {
            // ParseCommandLine changes the thread's UI culture, so the culture is restored in
            // finally.
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                bool show, toggleAuto;
                string password;
                // Switches begin with a slash; /lang: and /pwd: take the text after the colon, and
                // the password keeps its trailing equals sign.
                Program.ParseCommandLine(new[] { "/show", "/toggle_auto", "/lang:de", "/pwd:abc=" }, out show, out toggleAuto, out password);
                Assert.True(show);
                Assert.True(toggleAuto);
                Assert.Equal("abc=", password);
                Assert.Equal("de", Program.SelectedLanguage);
                Assert.Equal("de", Thread.CurrentThread.CurrentUICulture.Name);

                // A second call with no arguments resets the outputs and the selected language
                // rather than keeping the earlier values.
                Program.ParseCommandLine(new string[0], out show, out toggleAuto, out password);
                Assert.False(show);
                Assert.False(toggleAuto);
                Assert.Null(password);
                Assert.Equal("", Program.SelectedLanguage);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void CryptRoundTripsAndGivesNullForNothingOrGarbage()
        {
            // The encrypted text differs from the input, and Decrypt restores the non-ASCII text.
            Assert.Equal("pässwörd", Crypt.Decrypt(Crypt.Encrypt("pässwörd")));
            Assert.NotEqual("pässwörd", Crypt.Encrypt("pässwörd"));
            // Decrypt yields null for null, for an empty string, and for an arbitrary string.
            Assert.Null(Crypt.Decrypt(null));
            Assert.Null(Crypt.Decrypt(""));
            Assert.Null(Crypt.Decrypt("bm90IGVuY3J5cHRlZA=="));
        }

        [Fact]
        public void SettingsAndCamerasSurviveARestart()
        {
            // Right after a reset nothing has been saved, so IsFirstRun is true and the password
            // reads as empty.
            Assert.True(RegistryHelper.IsFirstRun());
            Assert.Equal("", RegistryHelper.GetPassword());
            RegistryHelper.SetPassword("secret");
            RegistryHelper.SetPortNr(9000);
            RegistryHelper.SetPdaPortNr(9001);
            RegistryHelper.SetEnablePda(true);
            RegistryHelper.SetDisableAero(true);
            // The cameras are saved out of index order, and loading returns them sorted by
            // CameraIndex, so index 4 comes second.
            RegistryHelper.SaveToRegistry(new List<HMICameraInfo>
            {
                new HMICameraInfo { CameraIndex = 4, CameraName = "Left", DataPort = 9704, CaptureArea = new Rectangle(10, 20, 300, 200), Framerate = 2 },
                new HMICameraInfo { CameraIndex = 1, CameraName = "Full", DataPort = 9701 }
            });

            List<HMICameraInfo> cameras;
            RegistryHelper.LoadFromRegistry(out cameras);

            Assert.False(RegistryHelper.IsFirstRun());
            Assert.Equal("secret", RegistryHelper.GetPassword());
            Assert.Equal(9000, RegistryHelper.GetPortNr());
            Assert.Equal(9001, RegistryHelper.GetPdaPortNr());
            Assert.True(RegistryHelper.GetEnablePda());
            Assert.True(RegistryHelper.GetDisableAero());
            Assert.Equal(new[] { 1, 4 }, cameras.Select(c => c.CameraIndex));
            Assert.Equal(new[] { "Full", "Left" }, cameras.Select(c => c.CameraName));
            Assert.Equal(new[] { 9701, 9704 }, cameras.Select(c => c.DataPort));
            Assert.Equal(new Rectangle(10, 20, 300, 200), cameras[1].CaptureArea);
            // The display strings derive from the area and rate: 300 by 200 at offset 10,20 gives
            // 300x200 and 10,20, and a rate of 2 gives 2 fps.
            Assert.Equal("300x200", cameras[1].StrCaptureSize);
            Assert.Equal("10,20", cameras[1].StrCaptureOffset);
            Assert.Equal("2 fps", cameras[1].StrFramerate);
            // A camera saved without an area or framerate loads with an empty area and the default
            // rate.
            Assert.True(cameras[0].CaptureArea.IsEmpty);
            Assert.Equal(RegistryHelper.DefaultFramerate, cameras[0].Framerate);
        }

        [Fact]
        public void APostedStatusReachesTheWindowOnTheUiThread()
        {
            using (var app = new RunningApp(true))
            {
                var label = app.Find<LabelControl>("lbServiceStatus");
                WaitUntil(() => app.Invoke(() => label.Text) == "Waiting", "the service waits");

                // While the UI thread is busy, posting returns at once and the update waits for it.
                app.BeginInvoke(() => Thread.Sleep(1000));
                // A post that takes under 500 ms shows the call did not wait for the one-second
                // job.
                var posting = System.Diagnostics.Stopwatch.StartNew();
                StatusContext.SendUpdateMgrStatus(ManagerStatus.Recording, true);
                Assert.True(posting.ElapsedMilliseconds < 500);
                WaitUntil(() => app.Invoke(() => label.Text) == "Recording", "the posted status is shown");
                // While recording, Start is disabled.
                Assert.False(app.Invoke(() => app.Find<SimpleButton>("btnStart").Enabled));

                // Failed is shown as the label text Error.
                StatusContext.SendUpdateMgrStatus(ManagerStatus.Failed, false);
                WaitUntil(() => app.Invoke(() => label.Text) == "Error", "the posted failure is shown");
            }
        }

        [Fact]
        public void EveryLogEntryIsListedNewestFirstAndWrittenToTheLogFile()
        {
            string logFile = Path.Combine(ClientPath.GetAbsolutePath("log"), "garreNix-ScreenCam.txt");
            using (var app = new RunningApp(true))
            {
                // Entries are logged from the test thread, yet they must still reach the grid on
                // the UI thread.
                qualeliaLogger.Log(Level.Warning, "first marker");
                qualeliaLogger.Log(Level.Error, "second marker");
                var view = (GridView)app.Find<GridControl>("gridLog").MainView;
                // Row 0 of the view maps to the last data-source entry, so the view shows the
                // newest entry first while LogData keeps insertion order.
                WaitUntil(() => app.Invoke(() => app.Context.LogData[view.GetDataSourceRowIndex(0)].Message).EndsWith("second marker"), "the newest entry is on top");
                Assert.EndsWith("first marker", app.Invoke(() => app.Context.LogData[view.GetDataSourceRowIndex(1)].Message));
                Assert.Equal((int)Level.Error, app.Context.LogData.Last().Type);
            }
            // After the app ends, the log file holds the entry with its level in brackets.
            Assert.Contains("[Error]", File.ReadAllLines(logFile).Last(l => l.EndsWith("second marker")));

            using (new RunningApp())
            {
                // A new start backs up the previous log to a numbered file; the name that sorts
                // last holds the previous run's entries.
                var backup = Directory.GetFiles(Path.GetDirectoryName(logFile), "garreNix-ScreenCam.*.txt").OrderBy(f => f).Last();
                Assert.Contains("second marker", File.ReadAllText(backup));
            }
        }
    }
}
