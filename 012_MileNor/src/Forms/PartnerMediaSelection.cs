/*
 * Shows a dialog where the user checks which media types to add for Hudl or QwikCut, starting from
 * the types saved in that partner's settings. The constructor fills the checklist from the fixed
 * arrays below and adds the Two Minute Warning types only when the licence manager allows that
 * extension. On OK, Accept reads the checked items and writes them back to the partner's settings,
 * then saves. Any partner other than Hudl is handled as QwikCut.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Hudl;
using MileNor.Core.Models;
using MileNor.Core.QwikCut;

namespace MileNor.Forms
{
    /// <summary>
    /// Which media the partner panel adds for each play, in the order listed: the video, stills and diagrams
    /// that the panels build, and the Two Minute Warning ones where the licence allows that extension. On OK
    /// the checked types are saved in the partner's settings. Written from the panels' calls; no file held it.
    /// </summary>
    public class PartnerMediaSelection : Form
    {
        /// <summary>
        /// Types offered under every licence, in the order the list shows them.
        /// </summary>
        private static readonly MediaTypes[] partnerMedia = { MediaTypes.Video, MediaTypes.VideoAndImage, MediaTypes.StillImage, MediaTypes.FieldBackground, MediaTypes.MasterLibrary };
        private static readonly MediaTypes[] twoMinuteWarningMedia = { MediaTypes.TwoMinuteWarningPpt, MediaTypes.TwoMinuteWarningVisio, MediaTypes.TwoMinuteWarning };

        private readonly Partner partner;
        private readonly CheckedListBox listMedia = new CheckedListBox { Width = 260, Height = 180, CheckOnClick = true };

        public PartnerMediaSelection(ILicenseManager licenseManager, Partner partner)
        {
            this.partner = partner;
            Text = $"{partner} Media to Add";
            ClientSize = new Size(284, 237);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // If the settings object or its list is null, an empty list is used, so nothing starts
            // checked.
            var selected = (partner == Partner.Hudl ? Settings.Default.HudlSettings?.SelectedMediaTypes : Settings.Default.QwikCutSettings?.SelectedMediaTypes) ?? new List<MediaTypes>();
            // Maps each enum value to its display name; the lookup below needs every offered type
            // to have an entry here.
            var names = EnumList.EnumItemOf<MediaTypes>().ToDictionary(x => x.Value, x => x.Name);
            var offered = licenseManager.Allow2MWExtension ? partnerMedia.Concat(twoMinuteWarningMedia) : partnerMedia;
            foreach (var type in offered)
            {
                listMedia.Items.Add(new MediaItem(type, names[type]), selected.Contains(type));
            }

            // OK has no DialogResult of its own, so the dialog closes only once Accept has saved;
            // Cancel closes without touching settings.
            var ok = new Button { Text = "OK", Name = "btnOk" };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            panel.Controls.Add(listMedia);
            panel.SetFlowBreak(listMedia, true);
            panel.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void Accept()
        {
            // Checked items come back in list order, so the saved order follows the arrays, not
            // the order of clicks.
            var types = listMedia.CheckedItems.Cast<MediaItem>().Select(x => x.Value).ToList();
            // A missing settings object is created and stored before its list is set, so the save
            // always has an object to write.
            if (partner == Partner.Hudl)
            {
                (Settings.Default.HudlSettings ?? (Settings.Default.HudlSettings = new HudlSettings())).SelectedMediaTypes = types;
            }
            else
            {
                (Settings.Default.QwikCutSettings ?? (Settings.Default.QwikCutSettings = new QwikCutSettings())).SelectedMediaTypes = types;
            }
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }

        /// <summary>A media type as the list shows it: by its display name.</summary>
        private class MediaItem
        {
            public MediaItem(MediaTypes value, string name)
            {
                Value = value;
                Name = name;
            }

            public MediaTypes Value { get; }
            public string Name { get; }
            /// <summary>
            /// The CheckedListBox shows each item through ToString, so this returns the display
            /// name.
            /// </summary>
            public override string ToString() => Name;
        }
    }
}
