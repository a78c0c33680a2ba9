/*
 * Shows a modal checklist of team members with a notify box. TrySelectMembers checks the members
 * whose ids are in the caller's list and shows the form. On OK it reads the checked members back
 * as ids. OK and Cancel close the dialog through their DialogResult, with no further checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Models.Hudl;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Picks the Hudl team members an upload is shared with, and whether they are told of it.
    /// </summary>
    internal class TeamMemberSelectorForm : XtraForm
    {
        /// <summary>
        /// Members in list order; row i of lstMembers holds _members[i], and the check loop in
        /// TrySelectMembers relies on that.
        /// </summary>
        private readonly List<TeamMember> _members;

        private CheckedListBoxControl lstMembers;
        private CheckEdit chkNotify;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private IContainer components = null;

        private TeamMemberSelectorForm(IEnumerable<TeamMember> members)
        {
            _members = members.ToList();
            InitializeComponent();
            // The members themselves are the items, so CheckedItems can be cast back to
            // TeamMember.
            foreach (var member in _members)
                lstMembers.Items.Add(member);
        }

        /// <summary>
        /// Opens with the given members checked; returns false, leaving the caller's choice as it
        /// was, when cancelled. The selection is returned as member ids.
        /// </summary>
        public static bool TrySelectMembers(IEnumerable<TeamMember> members, List<string> selectedIds, bool notify,
            out List<string> selected, out bool notifyMembers)
        {
            using (var form = new TeamMemberSelectorForm(members ?? Enumerable.Empty<TeamMember>()))
            {
                for (int i = 0; i < form._members.Count; i++)
                    form.lstMembers.SetItemChecked(i, selectedIds != null && selectedIds.Contains(form._members[i].Id));
                form.chkNotify.Checked = notify;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The ids come out in list order, not in the order of the caller's original
                    // selection.
                    selected = form.lstMembers.CheckedItems.OfType<TeamMember>().Select(m => m.Id).ToList();
                    notifyMembers = form.chkNotify.Checked;
                    return true;
                }
            }

            // Hands back the caller's own list and flag unchanged.
            selected = selectedIds;
            notifyMembers = notify;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lstMembers = new CheckedListBoxControl();
            chkNotify = new CheckEdit();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            lstMembers.Location = new Point(12, 12);
            lstMembers.Size = new Size(300, 220);
            lstMembers.TabIndex = 0;
            chkNotify.Location = new Point(12, 240);
            chkNotify.Properties.Caption = "Notify the members they are shared with";
            chkNotify.Size = new Size(300, 20);
            chkNotify.TabIndex = 1;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(156, 270);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(237, 270);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(324, 305);
            Controls.AddRange(new Control[] { lstMembers, chkNotify, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TeamMemberSelectorForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Share with Team Members";
            ResumeLayout(false);
        }
    }
}
