/*
 * Shows a modal dialog that edits the video export settings held in Settings.Default. The
 * constructor fills the lists from the enums and the given templates, then loads the current
 * settings into the controls. The host type picks which pair of settings the transform check box
 * and template box read and write: one pair for Visio, one for PowerPoint. OK runs Accept, which
 * checks the folder, copies every control back into the settings and closes the dialog. Cancel
 * closes it without writing anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Models;
using MileNor.Core.Enums;

namespace MileNor.Forms
{
    /// <summary>
    /// The video export settings that the Video group's Export uses: folder, format, one file or one per page,
    /// page names, slide size, and the template the plays are put on first (for this host). OK writes them to
    /// the settings. Written for the Video group's Settings button; no file of the project held it.
    /// </summary>
    public class VideoExportSettings : Form
    {
        /// <summary>
        /// Set once from the host type. It decides whether the Visio or the PowerPoint transform
        /// flag and template are loaded and saved, so each host keeps its own choice.
        /// </summary>
        private readonly bool visio;
        private readonly TextBox textBoxFolder = new TextBox { Width = 300 };
        private readonly ComboBox comboFormat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly ComboBox comboSlideSize = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly CheckBox checkOneFile = new CheckBox { Text = "One file", AutoSize = true };
        private readonly CheckBox checkPageName = new CheckBox { Text = "Name files after their pages", AutoSize = true };
        private readonly CheckBox checkTransform = new CheckBox { Text = "Put the plays on template:", AutoSize = true };
        /// <summary>
        /// The list shows TemplateItem.Name, the file name without its extension, while each item
        /// carries the whole TemplateFile in Value.
        /// </summary>
        private readonly ComboBox comboTemplate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220, DisplayMember = "Name" };
        private readonly CheckBox checkFlip = new CheckBox { Text = "Flip drawings", AutoSize = true };

        public VideoExportSettings(IEnumerable<TemplateFile> templates, ADXOfficeHostApp hostType)
        {
            visio = hostType == ADXOfficeHostApp.ohaVisio;
            Text = "Video Export Settings";
            ClientSize = new Size(440, 250);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // The items are the boxed enum values themselves. Assigning the stored setting to
            // SelectedItem finds the equal entry, and Accept can cast SelectedItem straight back
            // to the enum.
            comboFormat.Items.AddRange(Enum.GetValues(typeof(VideoExportFormat)).Cast<object>().ToArray());
            comboSlideSize.Items.AddRange(Enum.GetValues(typeof(VideoExportSlideSize)).Cast<object>().ToArray());
            comboTemplate.Items.AddRange(templates.Select(x => new TemplateItem { Name = Path.GetFileNameWithoutExtension(x.Filename), Value = x }).Cast<object>().ToArray());

            var settings = Settings.Default;
            textBoxFolder.Text = settings.VideoExportFolder;
            comboFormat.SelectedItem = settings.VideoExportFormat;
            comboSlideSize.SelectedItem = settings.VideoExportSlideSize;
            checkOneFile.Checked = settings.VideoExportOneFile;
            checkPageName.Checked = settings.UsePageName;
            checkFlip.Checked = settings.VideoTransformFlipDrawing;
            checkTransform.Checked = visio ? settings.VideoTransformExportVisio : settings.VideoTransformExportPowerPoint;
            var template = visio ? settings.VideoTransformTemplateVisio : settings.VideoTransformTemplatePowerPoint;
            // Templates are matched on their full Filename. When the stored name is null or no
            // listed template has it, FirstOrDefault yields null and nothing is selected.
            comboTemplate.SelectedItem = comboTemplate.Items.Cast<TemplateItem>().FirstOrDefault(x => x.Value.Filename == template);

            var browse = new Button { Text = "...", Width = 30 };
            browse.Click += (s, e) =>
            {
                // The browser opens at the folder typed in the text box. If the user cancels it,
                // the text stays as it was.
                using (var dialog = new FolderBrowserDialog { SelectedPath = textBoxFolder.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK) textBoxFolder.Text = dialog.SelectedPath;
                }
            };
            // OK has no DialogResult of its own, so a click does not close the form. Only Accept
            // closes it, after its check passes. Cancel's DialogResult closes the form without
            // writing.
            var ok = new Button { Text = "OK", Name = "btnOk" };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            AddRow(panel, new Label { Text = "Folder:", Width = 80 }, textBoxFolder, browse);
            AddRow(panel, new Label { Text = "Format:", Width = 80 }, comboFormat, checkOneFile);
            AddRow(panel, new Label { Text = "Slide size:", Width = 80 }, comboSlideSize, checkPageName);
            AddRow(panel, checkTransform, comboTemplate);
            AddRow(panel, checkFlip);
            AddRow(panel, ok, cancel);
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void Accept()
        {
            // An empty or missing folder fails this check. The message is shown, the form stays
            // open and no setting is changed.
            if (!Directory.Exists(textBoxFolder.Text))
            {
                MessageBox.Show(this, "Please choose an existing folder to export to.", Text);
                return;
            }
            var settings = Settings.Default;
            settings.VideoExportFolder = textBoxFolder.Text;
            // A null selection leaves the stored format unchanged rather than writing a default.
            if (comboFormat.SelectedItem != null) settings.VideoExportFormat = (VideoExportFormat)comboFormat.SelectedItem;
            if (comboSlideSize.SelectedItem != null) settings.VideoExportSlideSize = (VideoExportSlideSize)comboSlideSize.SelectedItem;
            settings.VideoExportOneFile = checkOneFile.Checked;
            settings.UsePageName = checkPageName.Checked;
            settings.VideoTransformFlipDrawing = checkFlip.Checked;
            // With no template selected this is null, and null replaces the stored template for
            // the current host.
            var template = (comboTemplate.SelectedItem as TemplateItem)?.Value.Filename;
            if (visio)
            {
                settings.VideoTransformExportVisio = checkTransform.Checked;
                settings.VideoTransformTemplateVisio = template;
            }
            else
            {
                settings.VideoTransformExportPowerPoint = checkTransform.Checked;
                settings.VideoTransformTemplatePowerPoint = template;
            }
            // Setting DialogResult on a modal form closes it, and ShowDialog returns this value to
            // the caller.
            DialogResult = DialogResult.OK;
        }

        private static void AddRow(FlowLayoutPanel panel, params Control[] controls)
        {
            panel.Controls.AddRange(controls);
            // The flow break after each row's last control starts the next call on a new line.
            // Last throws on an empty array, so every call must pass at least one control.
            panel.SetFlowBreak(controls.Last(), true);
        }
    }
}
