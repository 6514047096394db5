/*
 * Runs the HMI app and checks it through its Context and its form controls: camera add, apply and
 * remove, the camera list on the service port, frames on a camera's data port, password refusal,
 * and starting and stopping the managers. Each test saves its cameras to the registry first, then
 * starts RunningApp, then waits until Context reports that many cameras. Actions on the app go
 * through app.Invoke, while the network checks use plain TcpClient connections to 127.0.0.1. The
 * constructor resets the settings, so no saved password, port or camera carries over from one test
 * to the next.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DevExpress.XtraEditors;
using qualelia.CaptureCAM.HMI;
using Xunit;
using static garreNix_ScreenCam.Tests.RunningApp;

namespace garreNix_ScreenCam.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own data port.
        /// </summary>
        private readonly int dataPort = FreePort();

        public CameraTests()
        {
            ResetSettings();
        }

        private static RunningApp StartWithCameras(params HMICameraInfo[] cameras)
        {
            return StartWithCameras(false, cameras);
        }

        /// <summary>
        /// The wait compares only counts, so it ends once as many cameras are configured as were
        /// saved.
        /// </summary>
        private static RunningApp StartWithCameras(bool showForm, params HMICameraInfo[] cameras)
        {
            RegistryHelper.SaveToRegistry(cameras.ToList());
            var app = new RunningApp(showForm);
            WaitUntil(() => app.Context.GetCameras().Count == cameras.Length, "the saved cameras are configured");
            return app;
        }

        [Fact]
        public void AddPicksTheFirstFreePortAndApplyAndRemoveKeepTheSavedList()
        {
            using (var app = StartWithCameras(
                new HMICameraInfo { CameraIndex = 0, CameraName = "A", DataPort = 9700 },
                new HMICameraInfo { CameraIndex = 1, CameraName = "B", DataPort = 9702 }))
            {
                // Ports 9700 and 9702 are saved, so the first add takes the gap at 9701 and the
                // second takes 9703; with two cameras already present, the new name is ScreenCam
                // 3.
                int row = app.Invoke(() => app.Context.AddCamera());
                var added = app.Context.Cameras[row];
                Assert.Equal(9701, added.DataPort);
                Assert.Equal("ScreenCam 3", added.CameraName);
                Assert.False(added.IsApplied);
                Assert.Equal(9703, app.Context.Cameras[app.Invoke(() => app.Context.AddCamera())].DataPort);

                app.Invoke(() => app.Context.ApplyCameras());
                Assert.All(app.Context.GetCameras(), c => Assert.True(c.IsApplied && !c.Dirty));

                // Removing B frees 9702, and the saved list holds 9700, 9701 and 9703, so the list
                // that remove saves includes the applied additions.
                app.Invoke(() => app.Context.RemoveCamId(app.Context.GetCameras().First(c => c.CameraName == "B").CameraIndex));
                List<HMICameraInfo> saved;
                RegistryHelper.LoadFromRegistry(out saved);
                Assert.Equal(new[] { 9700, 9701, 9703 }, saved.Select(c => c.DataPort).OrderBy(p => p));
                Assert.Equal(3, app.Context.Cameras.Count);
                // Editing a camera after apply marks it dirty again.
                added.DataPort = 9710;
                Assert.True(added.Dirty);
            }
        }

        [Fact]
        public void ARecordingServerPullsFramesOfTheCaptureAreaWhileTheCameraRecords()
        {
            // The 64 by 48 capture area sets the expected frame size below and the size fields in
            // the camera line.
            using (var app = StartWithCameras(new HMICameraInfo { CameraIndex = 7, CameraName = "Corner", DataPort = dataPort, CaptureArea = new Rectangle(10, 10, 64, 48) }))
            {
                var camera = app.Context.Cameras.Single();
                WaitUntil(() => camera.Status == "Waiting", "the camera waits");
                app.Invoke(() => app.Context.AvoidFlickering = false);

                using (var client = new TcpClient("127.0.0.1", RegistryHelper.GetPortNr()))
                {
                    WriteLine(client.GetStream(), "");
                    // With no password set, an empty line is accepted. The reply has one
                    // tab-separated line per camera (index, name, data port, width, height and one
                    // more field), and then the server closes the connection, so the next read is
                    // null.
                    Assert.Equal("7\tCorner\t" + dataPort + "\t64\t48\t5", ReadLine(client.GetStream()));
                    Assert.Null(ReadLine(client.GetStream()));
                }
                using (var client = new TcpClient("127.0.0.1", dataPort))
                {
                    var stream = client.GetStream();
                    WriteLine(stream, "");
                    for (int i = 0; i < 2; i++)
                    {
                        var header = new BinaryReader(stream).ReadBytes(4);
                        // The length header is little-endian, so bytes 0x10 0x27 0x00 0x00
                        // announce a 10000-byte PNG.
                        var png = new BinaryReader(stream).ReadBytes(header[0] | header[1] << 8 | header[2] << 16 | header[3] << 24);
                        using (var frame = new Bitmap(new MemoryStream(png)))
                            Assert.Equal(new Size(64, 48), frame.Size);
                    }
                    // These states hold only while the client stays connected; the manager status
                    // may lag, so it is awaited.
                    Assert.True(camera.Active);
                    Assert.Equal("Recording", camera.Status);
                    Assert.Equal("127.0.0.1", camera.DestinationHost);
                    WaitUntil(() => app.Context.ManagerStatus == ManagerStatus.Recording, "the manager records");
                }
                // After the client closes, the manager returns to Waiting and the camera drops its
                // activity and load.
                WaitUntil(() => app.Context.ManagerStatus == ManagerStatus.Waiting, "the manager falls back");
                Assert.False(camera.Active);
                Assert.Equal("Waiting", camera.Status);
                Assert.Equal(0, camera.ActLoad);
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedOnBothPorts()
        {
            RegistryHelper.SetPassword("secret");
            using (var app = StartWithCameras(new HMICameraInfo { CameraIndex = 0, CameraName = "A", DataPort = dataPort }))
            {
                WaitUntil(() => app.Context.Cameras.Single().Status == "Waiting", "the camera waits");
                // A wrong password gets DENIED on both ports, and then the server closes the
                // connection.
                foreach (int port in new[] { RegistryHelper.GetPortNr(), dataPort })
                {
                    using (var client = new TcpClient("127.0.0.1", port))
                    {
                        WriteLine(client.GetStream(), "wrong");
                        Assert.Equal("DENIED", ReadLine(client.GetStream()));
                        Assert.Null(ReadLine(client.GetStream()));
                    }
                }
                // A refused client never activates the camera.
                Assert.False(app.Context.Cameras.Single().Active);

                // The new password works at once, with no restart.
                app.Invoke(() => app.Context.ChangeAdminPassword("new"));
                using (var client = new TcpClient("127.0.0.1", RegistryHelper.GetPortNr()))
                {
                    WriteLine(client.GetStream(), "new");
                    Assert.StartsWith("0\tA\t", ReadLine(client.GetStream()));
                }
            }
        }

        [Fact]
        public void StopAndStartFollowTheServiceAndStartSavesThePortAndOpensTheAppliedDataPorts()
        {
            // The form is shown because this test clicks its buttons and reads its label.
            using (var app = StartWithCameras(true, new HMICameraInfo { CameraIndex = 0, CameraName = "A", DataPort = dataPort }))
            {
                var label = app.Find<LabelControl>("lbServiceStatus");
                var start = app.Find<SimpleButton>("btnStart");
                var stop = app.Find<SimpleButton>("btnStop");
                WaitUntil(() => app.Invoke(() => label.Text) == "Waiting", "the service waits");

                app.Invoke(() => stop.PerformClick());
                WaitUntil(() => app.Invoke(() => label.Text == "Stopped" && start.Enabled && !stop.Enabled), "the service stops");
                // Stopping closes the data port, so a connection is refused.
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", dataPort));

                int newPort = FreePort();
                app.Invoke(() =>
                {
                    // This edit is not applied, so the restart must keep serving the old dataPort,
                    // as checked at the end of the test.
                    app.Context.GetCameras()[0].DataPort = FreePort(); // edited in the grid, not applied
                    app.Find<SpinEdit>("numPortNr").Value = newPort;
                    start.PerformClick();
                });
                // Asserted right after the click with no wait, so the port is saved before Start
                // returns.
                Assert.Equal(newPort, RegistryHelper.GetPortNr());
                WaitUntil(() => app.Invoke(() => label.Text == "Waiting" && !start.Enabled && stop.Enabled), "the service waits again");
                using (var client = new TcpClient("127.0.0.1", newPort))
                {
                    WriteLine(client.GetStream(), "");
                    // Only the first three fields are compared, and the data port is still the
                    // applied one.
                    Assert.Equal("0\tA\t" + dataPort, string.Join("\t", ReadLine(client.GetStream()).Split('\t').Take(3)));
                }
                // Throws if the applied data port was not reopened.
                new TcpClient("127.0.0.1", dataPort).Close();
            }
        }

        [Fact]
        public void ADataPortInUseMakesTheStartFail()
        {
            using (var app = StartWithCameras(new HMICameraInfo { CameraIndex = 0, CameraName = "A", DataPort = dataPort }))
            {
                // The managers are stopped first so the blocker below can hold dataPort.
                app.Invoke(() => app.Context.StopManagers(true, false));
                var blocker = new TcpListener(IPAddress.Any, dataPort);
                blocker.Start();
                try
                {
                    Assert.False(app.Invoke(() => app.Context.StartManagers()));
                    Assert.Equal(ManagerStatus.Failed, app.Context.ManagerStatus);
                }
                finally
                {
                    // Releases the port even if an assertion fails.
                    blocker.Stop();
                }
            }
        }
    }
}
