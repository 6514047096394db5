using System.Drawing;
using System.Windows.Forms;

namespace qualelia.CaptureCAM.HMI
{
    /// <summary>
    /// Changes a password: OK closes only when the current password typed matches (unless it is
    /// the first password) and the new one is typed twice the same.
    /// </summary>
    public class ChangePwdForm : Form
    {
        private readonly TextBox txtUserName = new TextBox { Location = new Point(150, 12), Width = 170 };
        private readonly Label lblCurrent = new Label { Text = "Current password:", Location = new Point(12, 45), AutoSize = true };
        private readonly TextBox txtCurrent = new TextBox { Location = new Point(150, 42), Width = 170, UseSystemPasswordChar = true };
        private readonly TextBox txtNew = new TextBox { Location = new Point(150, 72), Width = 170, UseSystemPasswordChar = true };
        private readonly TextBox txtConfirm = new TextBox { Location = new Point(150, 102), Width = 170, UseSystemPasswordChar = true };
        private bool firstPassword;

        public ChangePwdForm(ApplicationToLogIn application)
        {
            Text = string.Format("{0} - change password", application);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(335, 170);
            var btnOk = new Button { Text = "OK", Location = new Point(164, 135) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 135) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "User name:", Location = new Point(12, 15), AutoSize = true }, txtUserName,
                lblCurrent, txtCurrent,
                new Label { Text = "New password:", Location = new Point(12, 75), AutoSize = true }, txtNew,
                new Label { Text = "Confirm password:", Location = new Point(12, 105), AutoSize = true }, txtConfirm,
                btnOk, btnCancel
            });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnOk.Click += (s, e) => Confirm();
            Shown += (s, e) => (FirstPassword ? txtNew : txtCurrent).Focus();
        }

        /// <summary>
        /// The password that the current-password field must match.
        /// </summary>
        public string CurrentPassword { get; set; }

        /// <summary>
        /// No password is set yet, so none is asked for.
        /// </summary>
        public bool FirstPassword
        {
            get { return firstPassword; }
            set { firstPassword = value; lblCurrent.Visible = txtCurrent.Visible = !value; }
        }

        public string NewPassword { get; private set; }

        public void ForceUserName(string userName)
        {
            txtUserName.Text = userName;
            txtUserName.ReadOnly = true;
        }

        private void Confirm()
        {
            if (!FirstPassword && txtCurrent.Text != (CurrentPassword ?? ""))
            {
                MessageBox.Show(this, "The current password is wrong.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (txtNew.Text != txtConfirm.Text)
            {
                MessageBox.Show(this, "The new passwords differ.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            NewPassword = txtNew.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
