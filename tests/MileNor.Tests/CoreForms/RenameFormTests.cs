/*
 * Checks Rename.TryGetName by answering its modal dialog from an Application.Idle handler. The
 * handler records the name shown, empties the editor to see that Ok is disabled, then types a new
 * name and clicks Ok.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Forms;
using Xunit;

namespace MileNor.Tests.CoreForms
{
    public class RenameFormTests
    {
        [Fact]
        public void TryGetName_ShowsTheNameInTheEditorAndReturnsTheTypedOne()
        {
            // The starting values make the asserts fail unless the handler ran: shown starts as
            // null and okEnabledWhileEmpty starts as true.
            string shown = null;
            bool okEnabledWhileEmpty = true;

            // The dialog is modal: once it is up, act as the user would on its own controls.
            void OnIdle(object sender, EventArgs e)
            {
                var form = Application.OpenForms.OfType<Rename>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // The handler unhooks itself at the first visible dialog, so it acts once and
                // leaves later tests alone.
                Application.Idle -= OnIdle;
                var edit = form.Controls.OfType<ButtonEdit>().Single();
                var ok = form.Controls.OfType<SimpleButton>().Single(b => b.Text == "Ok");
                shown = edit.EditValue as string;
                edit.Text = string.Empty;
                okEnabledWhileEmpty = ok.Enabled;
                edit.Text = "Trips Right";
                ok.PerformClick();
            }

            Application.Idle += OnIdle;
            // This call blocks until the dialog closes, and the handler runs inside the dialog's
            // message loop.
            bool renamed = Rename.TryGetName("Trips Left", out string newName);

            Assert.Equal("Trips Left", shown);
            Assert.False(okEnabledWhileEmpty);
            Assert.True(renamed);
            Assert.Equal("Trips Right", newName);
        }
    }
}
