/*
 * Drives ImportDiagramConfigurationsForm through TryUpdateDiagramConfigurations with an in-memory
 * configurations object. An Application.Idle handler finds the shown dialog and presses Copy and
 * then Cancel or Save. The test checks that the list changes and Save is counted only when Save is
 * pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.LANTATRA;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Interfaces;
using Xunit;

namespace MileNor.Tests.Integrations
{
    /// <summary>Editing the import configurations of the Catapult and Hudl IQ pages.</summary>
    public class ImportDiagramConfigurationsFormTests
    {
        /// <summary>
        /// Keeps the settings in memory, starting with one entry named Base, and counts Save calls;
        /// both Try methods always report nothing found.
        /// </summary>
        private sealed class Configurations : IIntegrationDiagramConfigurations
        {
            /// <summary>
            /// Lets the test tell whether the dialog reached Save: 0 after Cancel, 1 after Save.
            /// </summary>
            public int Saves;
            public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings> { new PlayDiagramSettings { Name = "Base" } };
            public string SelectedPlayDiagramSetting { get; set; }
            public string FileFolder { get; set; }
            public bool WriteToSubfolder { get; set; }
            public string SubfolderName { get; set; }
            public string WriteFolderPath => FileFolder;
            public List<string> DataFileColumns { get; set; }
            public string DataFilePlayIdColumn { get; set; }
            /// <summary>
            /// Copies each setting through its own Clone under the same name into a new
            /// BindingList, so the list the form edits is not the one held here.
            /// </summary>
            public BindingList<PlayDiagramSettings> Clone() => new BindingList<PlayDiagramSettings>(PlayDiagramSettings.Select(x => x.Clone(x.Name)).ToList());
            public void Save() => Saves++;
            public bool TryGetSelectedPlayDiagramSetting(out PlayDiagramSettings settings) { settings = null; return false; }
            public bool TryGetDiagramConfig(out ConfigurationOverride config) { config = null; return false; }
        }

        /// <summary>Copies the configuration on the open dialog, then presses the given button.</summary>
        private static bool CopyThenPress(Configurations configurations, string button)
        {
            // Idle is raised from the message loop while TryUpdateDiagramConfigurations is
            // running. The handler does nothing until a visible form of this type is open.
            void OnIdle(object sender, EventArgs e)
            {
                var form = Application.OpenForms.OfType<ImportDiagramConfigurationsForm>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Unsubscribing before the clicks makes the handler act once per call, even though
                // the clicks may close the form and raise Idle again.
                Application.Idle -= OnIdle;
                // Copy first adds a "Copy of Base" entry, which Cancel must discard and Save must
                // keep.
                form.Controls.OfType<SimpleButton>().Single(b => b.Text == "Copy").PerformClick();
                form.Controls.OfType<SimpleButton>().Single(b => b.Text == button).PerformClick();
            }

            Application.Idle += OnIdle;
            // Edits the first setting under the "Hudl IQ" name with true and discards the last out
            // value; the bool result is what the test asserts.
            return ImportDiagramConfigurationsForm.TryUpdateDiagramConfigurations(configurations, configurations.PlayDiagramSettings[0], "Hudl IQ", true, out _);
        }

        [Fact]
        public void EditsReachTheConfigurationsOnlyWhenSaved()
        {
            var configurations = new Configurations();
            var original = configurations.PlayDiagramSettings[0];

            Assert.False(CopyThenPress(configurations, "Cancel"));
            // After Cancel the list still holds only Base.
            Assert.Equal(new[] { "Base" }, configurations.PlayDiagramSettings.Select(x => x.Name));
            Assert.Equal(0, configurations.Saves);

            Assert.True(CopyThenPress(configurations, "Save"));
            // After Save the copy follows Base in order.
            Assert.Equal(new[] { "Base", "Copy of Base" }, configurations.PlayDiagramSettings.Select(x => x.Name));
            // The first entry is a new object after Save: the saved list was rebuilt from copies
            // rather than edited in place.
            Assert.NotSame(original, configurations.PlayDiagramSettings[0]);
            Assert.Equal(1, configurations.Saves);
        }
    }
}
