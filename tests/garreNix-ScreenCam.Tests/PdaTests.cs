/*
 * Exercises the PDA link, which streams camera states to TCP clients. A client sends its sample
 * period in milliseconds as one line. It then receives lines made of a millisecond stamp followed
 * by one semicolon-separated field per camera. The window lists each connected client with its
 * period and packet count, and PdaComm can be started, stopped and restarted on the configured
 * port. Each test begins from reset settings with free ports.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using qualelia.CaptureCAM.HMI;
using qualelia.CaptureCAM.HMI.PDA;
using Xunit;
using static garreNix_ScreenCam.Tests.RunningApp;

namespace garreNix_ScreenCam.Tests
{
    public class PdaTests
    {
        public PdaTests()
        {
            ResetSettings();
        }

        [Fact]
        public void AClientGetsTheCameraStatesAtItsSamplePeriod()
        {
            int dataPort = FreePort();
            RegistryHelper.SetEnablePda(true);
            // Two cameras are saved before the app starts: index 3 with a capture area and index 5
            // without one, each on its own free data port.
            RegistryHelper.SaveToRegistry(new List<HMICameraInfo>
            {
                new HMICameraInfo { CameraIndex = 3, CameraName = "A", DataPort = dataPort, CaptureArea = new System.Drawing.Rectangle(0, 0, 32, 32) },
                new HMICameraInfo { CameraIndex = 5, CameraName = "B", DataPort = FreePort() }
            });
            using (var app = new RunningApp())
            using (var recorder = new TcpClient())
            {
                // Both camera services reach Waiting before the recorder connects to camera 3's
                // data port.
                WaitUntil(() => app.Context.Cameras.Count(c => c.Status == "Waiting") == 2, "both cameras wait");
                // Acts as a recorder on camera 3's data port: it sends an empty line and reads one
                // byte back before any PDA client connects.
                recorder.Connect("127.0.0.1", dataPort);
                WriteLine(recorder.GetStream(), "");
                recorder.GetStream().ReadByte();

                using (var client = new TcpClient("127.0.0.1", RegistryHelper.GetPdaPortNr()))
                {
                    var stream = client.GetStream();
                    WriteLine(stream, "100");
                    var lines = Enumerable.Range(0, 6).Select(i => ReadLine(stream).Split(';')).ToList();

                    var stamps = lines.Select(l => long.Parse(l[0])).ToList();
                    // With a 100 ms period, every gap between consecutive stamps must lie in
                    // 50..400; for example, stamps 1000, 1102 and 1199 give gaps of 102 and 97.
                    // The stamps are shown if the check fails.
                    Assert.True(stamps.Zip(stamps.Skip(1), (a, b) => b - a).All(d => d >= 50 && d <= 400), string.Join(",", stamps));
                    // Each line has three fields: the stamp, then one field per saved camera.
                    Assert.All(lines, l => Assert.Equal(3, l.Length));
                    // Camera 3, which has the recorder attached, reports 3:1:..., while camera 5
                    // without a recorder reports 5:0:0.
                    Assert.StartsWith("3:1:", lines.Last()[1]);
                    Assert.Equal("5:0:0", lines.Last()[2]);
                }
            }
        }

        [Fact]
        public void ApplyStartsTheLinkOnItsPortAndTheWindowListsEachClient()
        {
            // The link is switched on through the PDA tab and Apply, so both settings must be in
            // the registry before any client connects.
            int pdaPort = FreePort();
            using (var app = new RunningApp(true))
            {
                app.Invoke(() =>
                {
                    app.Find<TabPane>("tabControlMain").SelectedPage = app.Find<TabNavigationPage>("tabPda");
                    app.Find<CheckEdit>("ckEnablePda").Checked = true;
                    app.Find<SpinEdit>("numPdaPort").Value = pdaPort;
                    app.Find<SimpleButton>("btnPdaApply").PerformClick();
                });
                Assert.True(RegistryHelper.GetEnablePda());
                Assert.Equal(pdaPort, RegistryHelper.GetPdaPortNr());

                // The grid's data source is the live BindingList of client stats; it is only read
                // on the UI thread through Invoke.
                var rows = (BindingList<PdaConnStats>)app.Find<GridControl>("gridPdaConnections").DataSource;
                using (var fast = new TcpClient("127.0.0.1", pdaPort))
                {
                    WriteLine(fast.GetStream(), "100");
                    using (var slow = new TcpClient("127.0.0.1", pdaPort))
                    {
                        // A period that does not parse falls back to 1000 ms, as the ordered
                        // periods 100 and 1000 show.
                        WriteLine(slow.GetStream(), "not a number");
                        WaitUntil(() => app.Invoke(() => rows.Count == 2 && rows.All(r => r.SentPackets > 0)), "both clients are listed");
                        var listed = app.Invoke(() => rows.OrderBy(r => r.SamplePeriod).ToList());
                        Assert.Equal(new[] { 100, 1000 }, listed.Select(r => r.SamplePeriod));
                        Assert.Equal(((IPEndPoint)fast.Client.LocalEndPoint).Port, listed[0].PortNr);
                        Assert.Equal("127.0.0.1", listed[0].Address);
                        // In the same span of time, the 100 ms client gets more packets than the
                        // 1000 ms one.
                        Assert.True(listed[0].SentPackets > listed[1].SentPackets);
                    }
                    // Closing the slow client must remove its row, which leaves only the 100 ms
                    // row.
                    WaitUntil(() => app.Invoke(() => rows.Count == 1 && rows[0].SamplePeriod == 100), "the closed client leaves the list");
                }
            }
        }

        [Fact]
        public void ABusyPortFailsTheStartAndAStoppedLinkServesAgainAfterStart()
        {
            // Drives the singleton PdaComm directly, without a running app, on the PDA port that
            // ResetSettings chose.
            var pda = PdaComm.Instance;
            var blocker = new TcpListener(IPAddress.Any, RegistryHelper.GetPdaPortNr());
            blocker.Start();
            // Start returns false while another listener holds the port.
            Assert.False(pda.Start());
            blocker.Stop();

            try
            {
                Assert.True(pda.Start());
                using (var client = new TcpClient("127.0.0.1", RegistryHelper.GetPdaPortNr()))
                {
                    WriteLine(client.GetStream(), "50");
                    Assert.NotNull(ReadLine(client.GetStream()));
                    // Stop closes live client connections, so the next read reaches end of stream
                    // and ReadLine yields null, and the stats list is empty.
                    pda.Stop();
                    Assert.Null(ReadLine(client.GetStream()));
                    Assert.Empty(pda.GetConnStats());
                }
                // A stopped link can be started again and serves a new client at its requested 50
                // ms period.
                Assert.True(pda.Start());
                using (var client = new TcpClient("127.0.0.1", RegistryHelper.GetPdaPortNr()))
                {
                    WriteLine(client.GetStream(), "50");
                    Assert.NotNull(ReadLine(client.GetStream()));
                    Assert.Equal(50, Assert.Single(pda.GetConnStats()).SamplePeriod);
                }
            }
            finally
            {
                // Stopping in finally frees the port for later tests even when an assertion fails.
                pda.Stop();
            }
        }
    }
}
