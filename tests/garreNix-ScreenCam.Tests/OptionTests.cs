/*
 * Checks that the option boxes of the status window write through to the settings. The auto-start
 * box adds and removes the per-user Run entry, and the context's ToggleAutoStart both sets that
 * entry and stores a password. The hidden flicker box still drives the context's AvoidFlickering
 * value.
 */
using DevExpress.XtraEditors;
using Microsoft.Win32;
using qualelia.CaptureCAM.HMI;
using Xunit;
using static garreNix_ScreenCam.Tests.RunningApp;

namespace garreNix_ScreenCam.Tests
{
    public class OptionTests
    {
        public OptionTests()
        {
            // Each test starts from a reset registry, so an auto-start entry or password left by
            // an earlier test cannot leak in.
            ResetSettings();
        }

        [Fact]
        public void AutoStartTogglesTheRunEntryAndTheOtherOptionsFollowTheirBoxes()
        {
            using (var app = new RunningApp(true))
            {
                var autoStart = app.Find<CheckEdit>("ckAutoStart");
                app.Invoke(() => autoStart.Checked = true);
                Assert.True(RegistryHelper.GetAutoStart());
                // The Run value must name the executable inside quotes, so it ends with .exe
                // followed by a closing quote.
                using (var run = Registry.CurrentUser.OpenSubKey(RegistryHelper.RunKeyPath))
                    Assert.EndsWith(".exe\"", (string)run.GetValue(StatusContext.AppName));
                app.Invoke(() => autoStart.Checked = false);
                Assert.False(RegistryHelper.GetAutoStart());

                // ToggleAutoStart returns true here. Besides switching the Run entry on again, it
                // saves the given text as the password.
                Assert.True(app.Invoke(() => app.Context.ToggleAutoStart("pw")));
                Assert.True(RegistryHelper.GetAutoStart());
                Assert.Equal("pw", RegistryHelper.GetPassword());

                Assert.False(app.Invoke(() => app.Find<CheckEdit>("ckDisableAero").Visible));
                var avoidFlickering = app.Find<CheckEdit>("ckAvoidFlickering");
                Assert.False(app.Invoke(() => avoidFlickering.Visible));
                Assert.True(app.Context.AvoidFlickering);
                app.Invoke(() =>
                {
                    // As Shift + General tab shows it.
                    avoidFlickering.Visible = true;
                    avoidFlickering.Checked = false;
                });
                Assert.False(app.Context.AvoidFlickering);
            }
        }
    }
}
