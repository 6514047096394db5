using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.CaptureCAM.Communication;

namespace qualelia.CaptureCAM.HMI
{
    /// <summary>
    /// Asks for user name and password; LoginData holds them after OK.
    /// </summary>
    public class LoginForm : Form
    {
        private readonly TextBox txtUserName = new TextBox { Location = new Point(110, 12), Width = 180 };
        private readonly TextBox txtPassword = new TextBox { Location = new Point(110, 42), Width = 180, UseSystemPasswordChar = true };
        private readonly CheckBox ckSavePassword = new CheckBox { Text = "Save password", Location = new Point(110, 70), AutoSize = true };
        private bool windowsAuthentication;

        public LoginForm(string appName, ApplicationToLogIn application)
        {
            Text = string.Format("{0} - {1} login", appName, application);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(305, 135);
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 100) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 100) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "User name:", Location = new Point(12, 15), AutoSize = true }, txtUserName,
                new Label { Text = "Password:", Location = new Point(12, 45), AutoSize = true }, txtPassword,
                ckSavePassword, btnOk, btnCancel
            });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnOk.Click += (s, e) => LoginData = new LoginData
            {
                UserName = windowsAuthentication ? Environment.UserName : txtUserName.Text,
                Pwd = txtPassword.Text
            };
            Shown += (s, e) => (txtUserName.ReadOnly || !txtUserName.Enabled ? txtPassword : txtUserName).Focus();
        }

        public LoginData LoginData { get; private set; }

        public bool ShowSavePassword
        {
            get { return ckSavePassword.Visible; }
            set { ckSavePassword.Visible = value; }
        }

        /// <summary>
        /// Fixes the user name; only the password can be typed.
        /// </summary>
        public void ForceUserName(string userName)
        {
            txtUserName.Text = userName;
            txtUserName.ReadOnly = true;
        }

        /// <summary>
        /// With Windows authentication the current Windows account logs in and nothing is typed.
        /// </summary>
        public void SetAuthMode(bool useWindowsAuthentication)
        {
            windowsAuthentication = useWindowsAuthentication;
            txtUserName.Enabled = txtPassword.Enabled = !useWindowsAuthentication;
        }
    }
}
