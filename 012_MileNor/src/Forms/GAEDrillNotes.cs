/*
 * Keeps the drill in the private drill list and treats the list box only as a view of it. Add,
 * Remove and Move each change drill first and then call Reload, so a list box index is always the
 * same index in drill. Callers set Plays and DrillSettings before showing the form and read
 * DrillSettings after OK. Add Play takes the combo's play, and Add Note takes the title and text
 * boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Integrations.Core.Models.GoArmyEdge;

namespace MileNor.Forms
{
    /// <summary>
    /// Edits the Go Army Edge drill of a play: an ordered list of the playbook's plays and of notes (a title and
    /// a text) shown between them. Written from the add-in module's calls; no file of the project held it.
    /// </summary>
    public class GAEDrillNotes : Form
    {
        /// <summary>
        /// Mirrors drill entry for entry; Remove and Move use its SelectedIndex directly as an
        /// index into drill.
        /// </summary>
        private readonly ListBox listDrill = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly ComboBox comboPlays = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly TextBox textTitle = new TextBox { Width = 200 };
        private readonly TextBox textNote = new TextBox { Width = 300, Height = 60, Multiline = true };
        /// <summary>
        /// Holds the same entry objects the caller passed to DrillSettings, so only the list
        /// itself, not its entries, is separate from the caller's.
        /// </summary>
        private readonly List<GAEDrillNote> drill = new List<GAEDrillNote>();

        public GAEDrillNotes()
        {
            Text = "Go Army Edge Drill Notes";
            Size = new Size(560, 480);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var edit = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 190, Padding = new Padding(6) };
            var addPlay = new Button { Text = "Add Play", Name = "btnAddPlay" };
            // With no plays loaded SelectedItem is null, so Title is null and Add ignores the
            // click.
            addPlay.Click += (s, e) => Add(new GAEDrillNote { IsNote = false, Title = comboPlays.SelectedItem as string });
            var addNote = new Button { Text = "Add Note", Name = "btnAddNote" };
            // The text boxes are not cleared after adding, so the same note can be added again.
            addNote.Click += (s, e) => Add(new GAEDrillNote { IsNote = true, Title = textTitle.Text, Note = textNote.Text });
            var remove = new Button { Text = "Remove", Name = "btnRemove" };
            remove.Click += (s, e) => Remove();
            var up = new Button { Text = "Up" };
            up.Click += (s, e) => Move(-1);
            var down = new Button { Text = "Down" };
            down.Click += (s, e) => Move(1);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            edit.Controls.AddRange(new Control[] { comboPlays, addPlay });
            edit.SetFlowBreak(addPlay, true);
            edit.Controls.AddRange(new Control[] { new Label { Text = "Note title:", AutoSize = true }, textTitle });
            edit.SetFlowBreak(textTitle, true);
            edit.Controls.AddRange(new Control[] { textNote, addNote });
            edit.SetFlowBreak(addNote, true);
            edit.Controls.AddRange(new Control[] { remove, up, down, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(listDrill);
            // listDrill is added first so it stays at the front of the z-order and fills only the
            // space left once the bottom panel is docked.
            Controls.Add(edit);
        }

        /// <summary>The playbook's plays that can be put in the drill.</summary>
        public IEnumerable<string> Plays
        {
            // Returns a snapshot; changing it does not change the combo.
            get { return comboPlays.Items.Cast<string>().ToList(); }
            set
            {
                comboPlays.Items.Clear();
                comboPlays.Items.AddRange((value ?? Enumerable.Empty<string>()).Cast<object>().ToArray());
                // Preselects the first play so Add Play works without the user picking one.
                if (comboPlays.Items.Count > 0) comboPlays.SelectedIndex = 0;
            }
        }

        /// <summary>The drill's entries in order; null from a play that has none gives an empty drill.</summary>
        public List<GAEDrillNote> DrillSettings
        {
            // A new list, so a caller's changes to it do not reach the form.
            get { return drill.ToList(); }
            set
            {
                drill.Clear();
                drill.AddRange(value ?? new List<GAEDrillNote>());
                Reload();
            }
        }

        private void Add(GAEDrillNote note)
        {
            // Rejects a null or empty title; a title of spaces still passes.
            if (string.IsNullOrEmpty(note.Title)) return;
            drill.Add(note);
            Reload();
            // Selects the new last entry so Up and Down act on it at once.
            listDrill.SelectedIndex = drill.Count - 1;
        }

        private void Remove()
        {
            // SelectedIndex is -1 when nothing is selected.
            if (listDrill.SelectedIndex < 0) return;
            drill.RemoveAt(listDrill.SelectedIndex);
            // Reload clears the list box, so nothing is selected afterwards.
            Reload();
        }

        private void Move(int offset)
        {
            int index = listDrill.SelectedIndex, target = index + offset;
            // Moving the first entry up or the last one down does nothing.
            if (index < 0 || target < 0 || target >= drill.Count) return;
            var note = drill[index];
            drill.RemoveAt(index);
            // For [A, B, C] with C selected and offset -1, removing index 2 gives [A, B], and
            // inserting at 1 gives [A, C, B].
            drill.Insert(target, note);
            Reload();
            // Reselects the moved entry so repeated clicks keep moving it.
            listDrill.SelectedIndex = target;
        }

        private void Reload()
        {
            listDrill.Items.Clear();
            foreach (var note in drill)
            {
                listDrill.Items.Add(note.IsNote ? $"Note: {note.Title} - {note.Note}" : $"Play: {note.Title}");
            }
        }
    }
}
