using System.Drawing;
using System.Windows.Forms;

namespace MileNor.Forms
{
    /// <summary>
    /// Asks for a partner's user name and password, and whether to remember them. Written from its callers;
    /// no file of the project held it.
    /// </summary>
    public class Login : Form
    {
        private readonly TextBox textBoxUsername = new TextBox { Width = 220 };
        private readonly TextBox textBoxPassword = new TextBox { Width = 220, UseSystemPasswordChar = true };
        private readonly CheckBox checkBoxRememberMe = new CheckBox { Text = "Remember me", AutoSize = true };
        private readonly Button btnLogin = new Button { Text = "Login", DialogResult = DialogResult.OK, Enabled = false };

        public Login()
        {
            ClientSize = new Size(330, 130);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            textBoxUsername.TextChanged += (s, e) => UpdateUI();
            textBoxPassword.TextChanged += (s, e) => UpdateUI();
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            table.Controls.Add(new Label { Text = "Email:", AutoSize = true }, 0, 0);
            table.Controls.Add(textBoxUsername, 1, 0);
            table.Controls.Add(new Label { Text = "Password:", AutoSize = true }, 0, 1);
            table.Controls.Add(textBoxPassword, 1, 1);
            table.Controls.Add(checkBoxRememberMe, 1, 2);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnLogin, cancel });
            table.Controls.Add(buttons, 1, 3);
            Controls.Add(table);
            AcceptButton = btnLogin;
            CancelButton = cancel;
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Username
        {
            get { return textBoxUsername.Text; }
            set { textBoxUsername.Text = value; }
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }

        public bool RememberMe
        {
            get { return checkBoxRememberMe.Checked; }
            set { checkBoxRememberMe.Checked = value; }
        }

        private void UpdateUI()
        {
            btnLogin.Enabled = !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password);
        }
    }
}
