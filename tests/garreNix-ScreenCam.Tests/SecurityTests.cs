/*
 * Tests the password checks of the HMI. Each test stores the password secret, then opens a dialog
 * on the UI thread with BeginInvoke so the test thread stays free. The helpers wait for the form
 * to appear among the open forms, fill its visible password boxes in order, click its accept
 * button, and close any message box the dialog shows.
 */
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using qualelia.CaptureCAM.HMI;
using Xunit;
using static garreNix_ScreenCam.Tests.RunningApp;

namespace garreNix_ScreenCam.Tests
{
    public class SecurityTests
    {
        public SecurityTests()
        {
            ResetSettings();
            // Every test starts with the admin password set to secret.
            RegistryHelper.SetPassword("secret");
        }

        private static T OpenDialog<T>(RunningApp app) where T : Form
        {
            // Polls the open forms because the dialog is shown modally by a call posted with
            // BeginInvoke.
            return WaitFor(() => app.Invoke(() => Application.OpenForms.OfType<T>().FirstOrDefault()), typeof(T).Name + " opens");
        }

        private static void CloseMessageBox(RunningApp app)
        {
            // Message boxes are matched by their type name, since their form type is not
            // referenced here.
            var box = WaitFor(() => app.Invoke(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")), "a message box opens");
            app.Invoke(() => box.Close());
        }

        private static void Type(RunningApp app, Form dialog, params string[] passwords)
        {
            // The click is posted rather than invoked: it can open a modal message box, and a
            // blocking Invoke would then wait on that box.
            app.BeginInvoke(() =>
            {
                // Only visible password boxes count, and they are filled in control collection
                // order, so the passwords map to the boxes in that order.
                var boxes = dialog.Controls.OfType<TextBox>().Where(t => t.UseSystemPasswordChar && t.Visible).ToList();
                for (int i = 0; i < passwords.Length; i++)
                    boxes[i].Text = passwords[i];
                ((Button)dialog.AcceptButton).PerformClick();
            });
        }

        [Fact]
        public void TheLoginRefusesAWrongPasswordAndAcceptsTheAdminPassword()
        {
            using (var app = new RunningApp())
            {
                bool? result = null;
                // Login blocks in its modal dialog, so it runs as a posted job, and its result is
                // read once it has been set.
                app.BeginInvoke(() => result = StatusForm.Login());
                Type(app, OpenDialog<LoginForm>(app), "wrong");
                // A wrong password shows a message box, which must be closed before Login returns
                // false.
                CloseMessageBox(app);
                WaitUntil(() => result == false, "the wrong password is refused");

                result = null;
                app.BeginInvoke(() => result = StatusForm.Login());
                Type(app, OpenDialog<LoginForm>(app), "secret");
                WaitUntil(() => result == true, "the admin password is accepted");
            }
        }

        [Fact]
        public void AReadOnlyWindowAsksForThePasswordAndTheChangedPasswordGuardsTheService()
        {
            using (var app = new RunningApp(true))
            {
                var add = app.Find<SimpleButton>("btnAdd");
                // Opening the window read-only shows the login dialog at once, while Add stays
                // disabled.
                var login = OpenDialog<LoginForm>(app);
                Assert.False(app.Invoke(() => add.Enabled));
                Assert.True(app.Invoke(() => app.Find<RadioButton>("rbReadOnly").Checked));
                Type(app, login, "secret");
                WaitUntil(() => app.Invoke(() => add.Enabled), "the window becomes configurable");

                app.BeginInvoke(() =>
                {
                    app.Find<TabPane>("tabControlMain").SelectedPage = app.Find<TabNavigationPage>("tabSecurity");
                    app.Find<SimpleButton>("btnChangePassword").PerformClick();
                });
                var change = OpenDialog<ChangePwdForm>(app);
                // First a wrong old password, then a mismatched confirmation: each is refused with
                // a message, and only the right old password with matching new ones is saved.
                Type(app, change, "wrong", "next", "next");
                CloseMessageBox(app);
                Assert.True(app.Invoke(() => change.Visible));
                Type(app, change, "secret", "next", "other");
                CloseMessageBox(app);
                Type(app, change, "secret", "next", "next");
                WaitUntil(() => RegistryHelper.GetPassword() == "next", "the new password is saved");

                // The service port accepts the new password as its first line and answers with a
                // tab-separated camera line.
                using (var client = new TcpClient("127.0.0.1", RegistryHelper.GetPortNr()))
                {
                    WriteLine(client.GetStream(), "next");
                    Assert.StartsWith("0\tScreenCam 1\t", ReadLine(client.GetStream()));
                }
            }
        }
    }
}
