/*
 * Shows the registered account's name and email, or a notice when there is none, in a small dialog
 * that only ShowUserAccount creates.
 */
using System.Windows.Forms;
using MileNor.Core.Models.Licensing;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Shows the account that the licence is registered to.
    /// </summary>
    public class UserAccountForm : Form
    {
        private UserAccountForm(ProductAccountUser account)
        {
            Text = "My Account";
            Width = 360;
            Height = 160;
            StartPosition = FormStartPosition.CenterParent;
            var label = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };
            label.Text = account == null
                ? "No account information is available."
                : $"Name: {account.FirstName} {account.LastName}\r\nEmail: {account.Email}";
            Controls.Add(label);
        }

        public static void ShowUserAccount()
        {
            // Fetches the account before building the form, and disposes the form once the dialog
            // closes.
            using (var form = new UserAccountForm(ServiceRegistry.LicensingService.GetUserAccount()))
            {
                form.ShowDialog();
            }
        }
    }
}
