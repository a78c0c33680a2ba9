/*
 * Edits a set of wizard configurations, each an ordered list of drawing libraries in which every
 * library carries a default shape library and a navigation order code. Each row of lvSettings
 * holds its PlayWizard in Tag, and lvSelected shows the libraries of the row whose index is kept
 * in selectedSetting. Selection changes, moves, adds, copies, imports, exports and OK first write
 * lvSelected back into that configuration through StoreSettingValues. The storeValues flag
 * suppresses one such write when it has already happened or selectedSetting would name the wrong
 * row. Import and export move a configuration and its library files through a zip archive holding
 * a JSON file plus Drawings and Shapes folders.
 */
using AddinExpress.MSO;
using Newtonsoft.Json;
using MileNor.Core.Helpers;
using MileNor.Core.PlayEditing;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Forms
{
  public partial class PlayEditorWizardSettings : Form
  {
    /// <summary>
    /// Host type chosen at construction; import uses it to pick which pair of settings lists
    /// receives the merged libraries.
    /// </summary>
    readonly ADXOfficeHostApp _hostType;
    /// <summary>
    /// Same order as cmbDefault's items, so an index found here is used directly as the combo's
    /// SelectedIndex.
    /// </summary>
    private List<PlayLibrary> _shapeLibraries;
    /// <summary>
    /// Full drawing library list, including entries whose files are missing; import copies and
    /// extends it before saving.
    /// </summary>
    private List<PlayLibrary> _drawingLibraries;
    /// <summary>
    /// Index in lvSettings of the configuration whose libraries lvSelected currently shows, or -1
    /// before any has been loaded.
    /// </summary>
    private int selectedSetting = -1;
    /// <summary>
    /// One-shot flag read by lvSettings_SelectedIndexChanged: when false, the next row selection
    /// skips writing lvSelected into selectedSetting, and the handler sets it back to true.
    /// </summary>
    private bool storeValues = true;

    /// <summary>
    /// Controls must exist before InitializeLibraries fills them; UpdateUI then disables the
    /// selection-dependent buttons, since no configuration is selected yet.
    /// </summary>
    public PlayEditorWizardSettings(ADXOfficeHostApp hostType, IEnumerable<PlayLibrary> shapeLibraries, IEnumerable<PlayLibrary> drawingLibraries)
    {
      InitializeComponent();
      _hostType = hostType;

      InitializeLibraries(shapeLibraries, drawingLibraries);
      UpdateUI();
    }

    /// <summary>
    /// Fills cmbDefault with all shape libraries, binds cmbOrder to NavOrderItem.NavOrderList
    /// showing Name with Code as value, and lists in lvAvailable only drawing libraries whose file
    /// exists. Import calls it again with merged lists; it leaves lvSelected and lvSettings
    /// untouched, so the shown configuration survives the reload.
    /// </summary>
    void InitializeLibraries(IEnumerable<PlayLibrary> shapeLibraries, IEnumerable<PlayLibrary> drawingLibraries)
    {

      _shapeLibraries = shapeLibraries.ToList();
      _drawingLibraries = drawingLibraries.ToList();

      cmbDefault.Items.Clear();
      if (_shapeLibraries != null)
      {
        cmbDefault.Items.AddRange(shapeLibraries.ToArray());
        // No default is shown until a single library is selected in lvSelected.
        cmbDefault.SelectedItem = null;
      }

      cmbOrder.DisplayMember = "Name";
      cmbOrder.ValueMember = "Code";
      cmbOrder.DataSource = NavOrderItem.NavOrderList;

      lvAvailable.Items.Clear();
      if (_drawingLibraries != null)
      {
        foreach (PlayLibrary library in drawingLibraries)
        {
          if (File.Exists(library.FileName))
          {
            lvAvailable.Items.Add(new ListViewItem(library.Name) { Tag = library });
          }
        }
      }
    }

    /// <summary>
    /// Walks rows in display order, copies each row's label, which the user may have edited in
    /// place, into its PlayWizard's Name and returns those same PlayWizard objects; rows without a
    /// PlayWizard tag are left out.
    /// </summary>
    public List<PlayWizard> PlayWizardConfigurations
    {
      get
      {
        List<PlayWizard> playWizardConfigurations = new List<PlayWizard>();

        foreach (ListViewItem item in lvSettings.Items)
        {
          if (item.Tag is PlayWizard wiz)
          {
            wiz.Name = item.Text;
            playWizardConfigurations.Add(wiz);
          }
        }
        return playWizardConfigurations;
      }

      // Appends one row per configuration without clearing existing rows, then selects the first
      // row so its libraries load into lvSelected.
      set
      {
        lvSettings.BeginUpdate();

        foreach (PlayWizard exportWizardConfiguration in value)
        {
          ListViewItem item = new ListViewItem(exportWizardConfiguration.Name);
          item.Tag = exportWizardConfiguration;
          lvSettings.Items.Add(item);
        }

        lvSettings.EndUpdate();

        // Cleared so selecting row 0 loads it without first trying to store the still empty
        // lvSelected.
        storeValues = false;
        if (lvSettings.Items.Count > 0)
        {
          selectedSetting = 0;
          lvSettings.Items[selectedSetting].Selected = true;
        }
      }
    }

    /// <summary>
    /// Builds fresh PlayLibrary objects from the rows in display order, taking Name from the row
    /// text and Order from the row position, so after a move the top row gets Order 0, the next 1,
    /// and so on. Other fields come from the row's tagged library, with DefaultShapeLibrary passed
    /// as the same reference. ToList fixes the result so it does not rerun over later list
    /// contents.
    /// </summary>
    private IEnumerable<PlayLibrary> SelectedLibraries
    {
      get
      {
        return lvSelected.Items.Cast<ListViewItem>().Select((x, index) =>
        {
          PlayLibrary playLibrary = x.Tag as PlayLibrary;
          return new PlayLibrary
          {
            Name = x.Text,
            FileName = playLibrary.FileName,
            Order = index,
            ZOrder = playLibrary.ZOrder,
            NavOrder = playLibrary.NavOrder,
            DefaultShapeLibrary = playLibrary.DefaultShapeLibrary
          };
        }).ToList();
      }
      // Replaces all rows; libraries whose file is missing get no row, so a later store drops them
      // from the configuration.
      set
      {
        lvSelected.Items.Clear();
        if (value != null)
        {
          foreach (PlayLibrary library in value)
          {
            if (File.Exists(library.FileName))
            {
              lvSelected.Items.Add(new ListViewItem(library.Name) { Tag = library });
            }
          }
        }
      }
    }

    /// <summary>
    /// Writes the shown libraries into the configuration at idx; with -1 no configuration is found
    /// and nothing is written.
    /// </summary>
    void StoreSettingValues(int idx)
    {
      var s = GetConfigurationSettings(idx);
      if (s != null)
      {
        s.Libraries = SelectedLibraries;
      }
    }

    /// <summary>
    /// Clears the default shape choice before replacing lvSelected's rows with the configuration's
    /// libraries.
    /// </summary>
    void LoadSettingValues(int idx)
    {
      var s = GetConfigurationSettings(idx);
      if (s != null)
      {
        cmbDefault.SelectedItem = null;
        SelectedLibraries = s.Libraries;
      }
    }

    /// <summary>
    /// The event also fires while a selection is being cleared; then idx is -1 and only the buttons
    /// are updated, leaving storeValues and selectedSetting for the following event of the newly
    /// selected row. With a row selected, it saves the shown libraries into the previous
    /// configuration unless the flag is cleared, loads the new one and records its index.
    /// </summary>
    void lvSettings_SelectedIndexChanged(object sender, EventArgs e)
    {
      int idx = GetSelectedSettingIndex();
      if (idx >= 0)
      {
        if (storeValues)
        {
          StoreSettingValues(selectedSetting);
        }

        storeValues = true;
        LoadSettingValues(idx);
        selectedSetting = idx;
      }

      UpdateUI();
    }

    /// <summary>
    /// Returns the PlayWizard tagged on row idx, or null for a negative index, an empty list or a
    /// row without such a tag.
    /// </summary>
    PlayWizard GetConfigurationSettings(int idx)
    {
      if (idx >= 0 && lvSettings.Items.Count > 0)
      {
        ListViewItem item = lvSettings.Items[idx];
        return item.Tag as PlayWizard;
      }
      return null;
    }

    int GetSelectedSettingIndex()
    {
      // lvSettings allows a single selection, so the first selected index is the only one.
      if (lvSettings.SelectedItems.Count > 0)
      {
        return lvSettings.SelectedIndices[0];
      }
      return -1;
    }

    /// <summary>
    /// True when a configuration row in lvSettings is selected; Add Selected and Add All need this
    /// as well.
    /// </summary>
    bool IsLibrarySelected => lvSettings.SelectedItems.Count > 0;

    bool IsAvailableLibrarySelected => lvAvailable.SelectedItems.Count > 0;

    bool HasAvailableLibrary => lvAvailable.Items.Count > 0;

    bool IsSelectedLibrarySelected => lvSelected.SelectedItems.Count > 0;

    /// <summary>
    /// Default shape and navigation order edit one library at a time, so they apply only when
    /// exactly one row is selected.
    /// </summary>
    bool IsOneSelectedLibrarySelected => lvSelected.SelectedItems.Count == 1;

    /// <summary>
    /// Tagged library of the single selected row, or null when none or several are selected; edits
    /// made through it reach the object the next StoreSettingValues copies.
    /// </summary>
    PlayLibrary SelectedPlayLibrary
    {
      get
      {
        if (lvSelected.SelectedItems.Count == 1)
        {
          return lvSelected.SelectedItems[0].Tag as PlayLibrary;
        }

        return null;
      }
    }

    /// <summary>
    /// Saves the shown libraries first, then adds an empty "newconfig" row at the end, selects it
    /// and opens its label for renaming. The flag is cleared since the store already happened; the
    /// selection then loads the empty library list.
    /// </summary>
    void btnAdd_Click(object sender, EventArgs e)
    {
      StoreSettingValues(selectedSetting);

      PlayWizard cfg = new PlayWizard
      {
        Name = "newconfig",
        Libraries = new List<PlayLibrary>()
      };

      ListViewItem item = new ListViewItem(cfg.Name);
      item.Tag = cfg;
      lvSettings.Items.Add(item);
      int idx = lvSettings.Items.IndexOf(item);

      storeValues = false;
      lvSettings.Items[idx].Selected = true;
      lvSettings.Items[idx].BeginEdit();
    }

    /// <summary>
    /// Stores the shown libraries so the copy includes unsaved edits, then duplicates the selected
    /// configuration with " - Copy" appended, so "Main" becomes "Main - Copy", adding and selecting
    /// it at the end.
    /// </summary>
    void btnCopy_Click(object sender, EventArgs e)
    {
      int idx = GetSelectedSettingIndex();
      if (idx >= 0)
      {
        StoreSettingValues(selectedSetting);

        ListViewItem item = lvSettings.Items[idx];

        if (item.Tag is PlayWizard wiz)
        {
          PlayWizard newWiz = wiz.Clone(wiz.Name + " - Copy");

          ListViewItem copiedItem = new ListViewItem(newWiz.Name);
          copiedItem.Tag = newWiz;
          lvSettings.Items.Add(copiedItem);
          int copiedIdx = lvSettings.Items.IndexOf(copiedItem);

          storeValues = false;
          lvSettings.Items[copiedIdx].Selected = true;
        }
      }
    }

    /// <summary>
    /// Removing the row fires the selection event with nothing selected, so no store happens then.
    /// The previous row is selected afterwards, or row 0 when the first was removed: deleting index
    /// 2 of four rows selects index 1. storeValues is cleared because selectedSetting still names
    /// the deleted position, now held by another configuration.
    /// </summary>
    void btnDelete_Click(object sender, EventArgs e)
    {
      int idx = GetSelectedSettingIndex();
      if (idx >= 0)
      {
        lvSettings.Items.RemoveAt(idx);
        if (idx > 0)
          idx--;

        storeValues = false;
        if (lvSettings.Items.Count > 0)
        {
          lvSettings.Items[idx].Selected = true;
        }
      }
      UpdateUI();
    }

    /// <summary>
    /// Removes rows only from lvSelected; the configuration changes when the list is next stored.
    /// </summary>
    void btnRemoveSelected_Click(object sender, EventArgs e)
    {
      foreach (ListViewItem item in lvSelected.SelectedItems)
      {
        lvSelected.Items.Remove(item);
      }

      UpdateUI();
    }

    /// <summary>
    /// Configuration buttons need a selected configuration, library removal and moves need any
    /// selected library, default and order controls need exactly one, and adding needs a selected
    /// configuration plus something to add.
    /// </summary>
    private void UpdateUI()
    {
      btnDelete.Enabled = btnCopy.Enabled = btnExport.Enabled = IsLibrarySelected;

      cmbDefault.Enabled = cmbOrder.Enabled = btnClearDefaltShape.Enabled = IsOneSelectedLibrarySelected;

      btnRemoveSelected.Enabled = buttonBottomDrawing.Enabled = buttonUpDrawing.Enabled = buttonDownDrawing.Enabled = buttonTopDrawing.Enabled = IsSelectedLibrarySelected;

      btnAddSelected.Enabled = IsAvailableLibrarySelected && IsLibrarySelected;
      btnAddAll.Enabled = HasAvailableLibrary && IsLibrarySelected;
    }

    /// <summary>
    /// For a single selected library, picks the shape entry whose name matches its default, leaving
    /// the combo blank when none matches, and the order item whose code matches its NavOrder.
    /// </summary>
    private void lvSelected_SelectedIndexChanged(object sender, EventArgs e)
    {
      cmbDefault.SelectedItem = null;
      if (IsOneSelectedLibrarySelected)
      {
        int index = _shapeLibraries.FindIndex(x => x.Name == SelectedPlayLibrary.DefaultShapeLibrary?.Name);

        if (index != -1)
        {
          cmbDefault.SelectedIndex = index;
        }

        var navOrderItem = NavOrderItem.NavOrderList.FirstOrDefault(x => x.Code == SelectedPlayLibrary.NavOrder);

        cmbOrder.SelectedItem = navOrderItem;
      }

      UpdateUI();
    }

    /// <summary>
    /// Double-clicking removes the selected libraries, the same as Remove Selected.
    /// </summary>
    private void lvSelected_DoubleClick(object sender, EventArgs e)
    {
      foreach (ListViewItem item in lvSelected.SelectedItems)
      {
        lvSelected.Items.Remove(item);
      }

      UpdateUI();
    }

    private void lvAvailable_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateUI();
    }

    /// <summary>
    /// Writes the chosen shape library, or null when the combo is cleared, into the single selected
    /// library.
    /// </summary>
    private void cmbDefault_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (IsOneSelectedLibrarySelected)
      {
        SelectedPlayLibrary.DefaultShapeLibrary = cmbDefault.SelectedItem as PlayLibrary;
      }
    }

    private void cmbOrder_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (IsOneSelectedLibrarySelected)
      {
        NavOrderItem navOrderItem = cmbOrder.SelectedItem as NavOrderItem;
        // With no order item selected the library falls back to the code "lefttoright".
        SelectedPlayLibrary.NavOrder = navOrderItem == null ? "lefttoright" : navOrderItem.Code;
      }
    }

    private void buttonTopDrawing_Click(object sender, EventArgs e)
    {
      MoveToTop(lvSelected);
    }

    private void buttonUpDrawing_Click(object sender, EventArgs e)
    {
      MoveUp(lvSelected);
    }

    private void buttonDownDrawing_Click(object sender, EventArgs e)
    {
      MoveDown(lvSelected);
    }

    private void buttonBottomDrawing_Click(object sender, EventArgs e)
    {
      MoveToBottom(lvSelected);
    }

    private void buttonTopConfig_Click(object sender, EventArgs e)
    {
      MoveSettings(MoveToTop);
    }

    private void buttonUpConfig_Click(object sender, EventArgs e)
    {
      MoveSettings(MoveUp);
    }

    private void buttonDownConfig_Click(object sender, EventArgs e)
    {
      MoveSettings(MoveDown);
    }

    private void buttonBottomConfig_Click(object sender, EventArgs e)
    {
      MoveSettings(MoveToBottom);
    }

    /// <summary>
    /// Applies one of the four move routines to lvSettings, whose single selected row is the one
    /// moved.
    /// </summary>
    private void MoveSettings(Action<ListView> move)
    {
      // Rows change index while moving, so the shown libraries are stored before the move.
      StoreSettingValues(selectedSetting);
      // Removing and reinserting the row fires the selection handler; the cleared flag stops it
      // storing into selectedSetting, which may now name a different row, while it records the
      // row's new index.
      storeValues = false;
      move(lvSettings);
      // Set again here because a move that changes nothing, such as moving the top row up, fires
      // no event to reset it.
      storeValues = true;
    }

    /// <summary>
    /// Gathers selected rows at the top: with A, B, C, D and B and D selected, B goes to index 0
    /// giving B, A, C, D, then D goes to index 1 giving B, D, A, C; top counts rows already placed.
    /// </summary>
    private void MoveToTop(ListView listView)
    {
      // Keep track of what top of our selection is
      int top = 0;

      // Loop from top to bottom
      for (int i = 0; i < listView.Items.Count; i++)
      {
        // If the item is selected
        if (listView.Items[i].Selected == true)
        {
          //  and isn't the first item and the previous item isn't selected
          if (i > 0 && listView.Items[i - 1].Selected == false)
          {
            //  Store the item
            ListViewItem item = listView.Items[i];
            //  Remove it
            listView.Items.RemoveAt(i);
            //  And insert it at the top of the selection.
            listView.Items.Insert(top, item);
            //  Ensure it remains selected
            listView.Items[top].Selected = true;
            top++;
          }
        }
      }
    }

    /// <summary>
    /// Swaps each selected row with an unselected row above it, scanning downward so a run moves as
    /// a block: with A, B, C and B and C selected, B swaps with A, then C with A, giving B, C, A.
    /// </summary>
    private void MoveUp(ListView listView)
    {
      // Loop from top to bottom
      for (int i = 0; i < listView.Items.Count; i++)
      {
        // If the item is selected
        if (listView.Items[i].Selected == true)
        {
          //  and isn't the first item and the previous item isn't selected
          if (i > 0 && listView.Items[i - 1].Selected == false)
          {
            //  Store the item
            ListViewItem item = listView.Items[i];
            //  Remove it
            listView.Items.RemoveAt(i);
            //  And insert it before the upper item.
            listView.Items.Insert(i - 1, item);
            //  Ensure it remains selected
            listView.Items[i - 1].Selected = true;
          }
        }
      }
    }

    /// <summary>
    /// Mirror of MoveUp scanning upward from the last row: with A, B, C and A and B selected, B
    /// swaps with C, then A with C, giving C, A, B.
    /// </summary>
    private void MoveDown(ListView listView)
    {
      // -1 for an empty list, so the loop does not run.
      int lastItemIndex = listView.Items.Count - 1;
      // Loop from bottom to top
      for (int i = lastItemIndex; i > -1; i--)
      {
        // If the item is selected
        if (listView.Items[i].Selected == true)
        {
          //  and isn't the last item and the next item isn't selected
          if (i < lastItemIndex && listView.Items[i + 1].Selected == false)
          {
            //  Store the item
            ListViewItem item = listView.Items[i];
            //  Remove it
            listView.Items.RemoveAt(i);
            //  And insert it after the lower item.
            listView.Items.Insert(i + 1, item);
            //  Ensure it remains selected
            listView.Items[i + 1].Selected = true;
          } // Else do nothing
        } // Else do nothing
      }
    }

    /// <summary>
    /// Mirror of MoveToTop: with A, B, C, D and A and C selected, C goes to index 3 giving A, B, D,
    /// C, then A goes to index 2 giving B, D, A, C; bottom counts down from the last index.
    /// </summary>
    private void MoveToBottom(ListView listView)
    {
      int lastItemIndex = listView.Items.Count - 1;

      // Keep track of what bottom of our selection is
      int bottom = lastItemIndex;

      // Loop from bottom to top
      for (int i = lastItemIndex; i > -1; i--)
      {
        // If the item is selected
        if (listView.Items[i].Selected == true)
        {
          //  and isn't the last item and the next item isn't selected
          if (i < lastItemIndex && listView.Items[i + 1].Selected == false)
          {
            //  Store the item
            ListViewItem item = listView.Items[i];
            //  Remove it
            listView.Items.RemoveAt(i);
            //  And insert it at the bottom of the selection.
            listView.Items.Insert(bottom, item);
            //  Ensure it remains selected
            listView.Items[bottom].Selected = true;
            bottom--;
          }
        }
      }
    }

    /// <summary>
    /// Stores the shown libraries into the current configuration before closing, so
    /// PlayWizardConfigurations includes them.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      if (selectedSetting >= 0)
      {
        StoreSettingValues(selectedSetting);
      }
      DialogResult = DialogResult.OK;
    }

    private void btnClearDefaltShape_Click(object sender, EventArgs e)
    {
      // Clearing the combo fires its change handler, which sets the single selected library's
      // default to null.
      cmbDefault.SelectedItem = null;
    }

    private void btnAddSelected_Click(object sender, EventArgs e)
    {
      // Passes only the highlighted available libraries; Add All passes every row.
      AddLibrary(lvAvailable.SelectedItems.Cast<ListViewItem>().Select(x => x.Tag as PlayLibrary));
    }

    private void btnAddAll_Click(object sender, EventArgs e)
    {
      AddLibrary(lvAvailable.Items.Cast<ListViewItem>().Select(x => x.Tag as PlayLibrary));
    }

    /// <summary>
    /// Appends each library unless a row with the same name exists. currentLibraries is a lazy
    /// query over lvSelected.Items, so rows added earlier in this loop are checked too and a name
    /// repeated in the input is added once. The new row's Tag is the same object as in lvAvailable.
    /// </summary>
    private void AddLibrary(IEnumerable<PlayLibrary> libraries)
    {
      IEnumerable<ListViewItem> currentLibraries = lvSelected.Items.Cast<ListViewItem>();

      foreach (var library in libraries)
      {
        bool found = currentLibraries.Any(x => x.Text == library.Name);
        if (!found)
        {
          ListViewItem item = lvSelected.Items.Add(library.Name);
          item.Tag = library;
        }
      }
    }

    private void lvAvailable_DoubleClick(object sender, EventArgs e)
    {
      AddLibrary(lvAvailable.SelectedItems.Cast<ListViewItem>().Select(x => x.Tag as PlayLibrary));
    }

    /// <summary>
    /// Extracts a zip archive into a fixed temporary folder, loads the first wizard JSON file
    /// there, copies the referenced library files into the configured folders, merges them into the
    /// saved library lists, reloads the dialog's lists and adds the configuration as a new selected
    /// row. Exceptions, including a missing Drawings or Shapes folder or a referenced file absent
    /// from the archive, are caught and reported.
    /// </summary>
    private void btnImport_Click(object sender, EventArgs e)
    {
      openFileDialog.Filter = @"All Files|*.*|JALRITEC Files|*.jalritec.zip";
      openFileDialog.DefaultExt = "jalritec.zip";
      // FilterIndex is one-based, so the archive filter is preselected rather than All Files.
      openFileDialog.FilterIndex = 2;
      openFileDialog.Title = @"Select Wizard Configuration File";

      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          using (var archive = ZipFile.OpenRead(openFileDialog.FileName))
          {
            // create our temp location
            string tempPath = Path.Combine(Path.GetTempPath(), "ImportWizardConfiguration");
            // Deleting any leftover folder, including one left by an import that failed before
            // cleanup, keeps stale files out of the search below.
            if (Directory.Exists(tempPath))
              Directory.Delete(tempPath, true);
            Directory.CreateDirectory(tempPath);
            // The trailing separator makes the prefix test exact, so a sibling folder such as
            // ImportWizardConfigurationX fails it.
            string tempRoot = Path.GetFullPath(tempPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            foreach (ZipArchiveEntry entry in archive.Entries)
            {
              // GetFullPath collapses ".." segments, so an entry like "../x" resolves outside
              // tempRoot and stops the import.
              string entryFileName = Path.GetFullPath(Path.Combine(tempPath, entry.FullName));
              if (!entryFileName.StartsWith(tempRoot, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("The entry '" + entry.FullName + "' is outside of the archive folder.");

              string path = Path.GetDirectoryName(entryFileName);
              if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

              // An empty Name marks a directory entry, for which only the folder is created.
              if (!string.IsNullOrEmpty(entry.Name))
              {
                using (var fs = File.OpenWrite(entryFileName))
                {
                  using (Stream s = entry.Open())
                  {
                    s.CopyTo(fs);
                  }
                }
              }
            }

            // Now go look for the wizard and let's set up our drawing libraries and shape librays
            string wizardFile = Directory.GetFiles(tempPath, "*.wizard.json").FirstOrDefault();
            // GetFiles searches only the top folder, where export writes the JSON file.
            if (wizardFile != null)
            {
              var text = File.ReadAllText(wizardFile);
              var wizard = JsonConvert.DeserializeObject<PlayWizard>(text);

              var drawingLibraryFolder = Settings.Default.PlayEditorSettings.DrawingLibraryFolder;
              if (!Directory.Exists(drawingLibraryFolder))
                Directory.CreateDirectory(drawingLibraryFolder);

              var shapeLibraryFolder = Settings.Default.PlayEditorSettings.ShapeLibraryFolder;
              if (!Directory.Exists(shapeLibraryFolder))
                Directory.CreateDirectory(shapeLibraryFolder);

              // GetFiles throws when either folder is absent from the archive, and the catch
              // reports it.
              var drawingLibrariesInWizard = Directory.GetFiles(Path.Combine(tempPath, "Drawings"));
              var shapeLibrariesInWizard = Directory.GetFiles(Path.Combine(tempPath, "Shapes"));

              var drawingLibrariesToAdd = new List<PlayLibrary>();
              var shapeLibrariesToAdd = new List<PlayLibrary>();

              foreach (var library in wizard.Libraries)
              {
                // Now let's figure out our Drawing library
                string libraryFileName = Path.GetFileName(library.FileName);
                // Only the file name is kept from the stored path, so the library lands directly
                // in the configured folder.
                string drawingLibraryToCopyTo = Path.Combine(drawingLibraryFolder, libraryFileName);
                // A file of that name already present is kept and the archive copy ignored; First
                // throws when the archive lacks the file.
                if (!File.Exists(drawingLibraryToCopyTo))
                {
                  // Copy the drawing library and update the filename
                  var drawingLibraryToCopyFrom = drawingLibrariesInWizard.First(x => Path.GetFileName(x) == libraryFileName);
                  File.Copy(drawingLibraryToCopyFrom, drawingLibraryToCopyTo);
                }

                // The library points at its local copy whether it was copied now or already
                // present.
                library.FileName = drawingLibraryToCopyTo;
                drawingLibrariesToAdd.Add(library);

                if (library.DefaultShapeLibrary != null)
                {
                  string shapeLibraryFileName = Path.GetFileName(library.DefaultShapeLibrary.FileName);
                  string shapeLibraryToCopyTo = Path.Combine(shapeLibraryFolder, shapeLibraryFileName);
                  if (!File.Exists(shapeLibraryToCopyTo))
                  {
                    // Copy the shape library and update the filename
                    var shapeLibraryToCopyFrom = shapeLibrariesInWizard.First(x => Path.GetFileName(x) == shapeLibraryFileName);
                    File.Copy(shapeLibraryToCopyFrom, shapeLibraryToCopyTo);
                  }

                  library.DefaultShapeLibrary.FileName = shapeLibraryToCopyTo;
                  shapeLibrariesToAdd.Add(library.DefaultShapeLibrary);
                }
              }

              // Add our drawing libraries
              var currentDrawingLibraries = _drawingLibraries.ToList();
              // Merges by FileName into copies of the current lists, so a library already known at
              // that path keeps its existing entry.
              foreach (var drawingLibraryToAdd in drawingLibrariesToAdd)
              {
                if (!currentDrawingLibraries.Any(x => x.FileName == drawingLibraryToAdd.FileName))
                {
                  currentDrawingLibraries.Add(drawingLibraryToAdd);
                }
              }

              // Add our shape libraries
              var currentShapeLibraries = _shapeLibraries.ToList();
              foreach (var shapeLibraryToAdd in shapeLibrariesToAdd)
              {
                if (!currentShapeLibraries.Any(x => x.FileName == shapeLibraryToAdd.FileName))
                {
                  currentShapeLibraries.Add(shapeLibraryToAdd);
                }
              }

              // The merged lists replace the settings lists for the host type given at
              // construction, and Save persists them.
              if (_hostType == ADXOfficeHostApp.ohaPowerPoint)
              {
                Settings.Default.PlayEditorSettings.PowerPointDrawingLibraries = currentDrawingLibraries;
                Settings.Default.PlayEditorSettings.PowerPointShapeLibraries = currentShapeLibraries;
              }
              else
              {
                Settings.Default.PlayEditorSettings.VisioDrawingLibraries = currentDrawingLibraries;
                Settings.Default.PlayEditorSettings.VisioShapeLibraries = currentShapeLibraries;
              }
              Settings.Default.Save();

              // Reload the libraries
              InitializeLibraries(currentShapeLibraries, currentDrawingLibraries);

              // The label gets "-Imported" while wizard.Name stays unchanged until
              // PlayWizardConfigurations copies the label back.
              ListViewItem item = new ListViewItem (new string[] { wizard.Name + "-Imported" });
              item.Tag = wizard;
              lvSettings.Items.Add(item);
              int idx = lvSettings.Items.IndexOf(item);

              // InitializeLibraries leaves lvSelected alone, so this still stores the previous
              // configuration's list; the flag is then cleared so the new row's selection does not
              // store again.
              StoreSettingValues(selectedSetting);
              storeValues = false;
              lvSettings.Items[idx].Selected = true;
              lvSettings.Items[idx].BeginEdit();
            }
            else
            {
              MessageHandler.HandleWarning("PEWizard", "Could not find the Wizard Configuration in the selected File.  Please ensure it is a JALRITEC Configuration File.");
            }

            // Delete our temp location
            Directory.Delete(tempPath, true);
          }
        }
        catch (Exception ex)
        {
          MessageHandler.HandleException("PEWizard", "Error occurred importing Wizard Configuration Settings File.  Please ensure it is a JALRITEC Configuration File.", ex);
        }
      }
    }

    /// <summary>
    /// Stores the shown libraries so the export reflects unsaved edits, stages the configuration's
    /// library files in Drawings and Shapes subfolders of a fixed temporary folder, writes the
    /// configuration as name plus ".wizard.json" beside them and zips the folder contents, the
    /// layout btnImport_Click reads.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
      StoreSettingValues(selectedSetting);
      var wiz = GetConfigurationSettings(GetSelectedSettingIndex());
      if (wiz != null)
      {
        saveFileDialog.FileName = wiz.Name + ".jalritec.zip";
        saveFileDialog.Filter = @"All Files|*.*|JALRITEC Files|*.jalritec.zip";
        saveFileDialog.DefaultExt = "jalritec.zip";
        saveFileDialog.Title = @"Export Wizard Configuration to a file";

        if (saveFileDialog.ShowDialog() == DialogResult.OK)
        {
          string tempPath = Path.Combine(Path.GetTempPath(), "ExportWizardConfiguration");

          // Step 1 - Copy out the right things to a temporary folder
          if (Directory.Exists(tempPath))
            Directory.Delete(tempPath, true);

          Directory.CreateDirectory(tempPath);

          string drawingLibraryFolder = Path.Combine(tempPath, "Drawings");
          Directory.CreateDirectory(drawingLibraryFolder);

          string shapeLibraryFolder = Path.Combine(tempPath, "Shapes");
          Directory.CreateDirectory(shapeLibraryFolder);

          foreach (var item in wiz.Libraries)
          {
            // Libraries whose file is missing are skipped here but stay in the JSON.
            if (!string.IsNullOrEmpty(item.FileName) && File.Exists(item.FileName))
            {
              string libraryFileNameCopyTo = Path.Combine(drawingLibraryFolder, Path.GetFileName(item.FileName));
              // Files are keyed by file name alone, so of two libraries sharing a file name in
              // different folders only the first is packed.
              if (!File.Exists(libraryFileNameCopyTo))
              {
                File.Copy(item.FileName, libraryFileNameCopyTo);
              }
            }

            if (item.DefaultShapeLibrary != null && !string.IsNullOrEmpty(item.DefaultShapeLibrary.FileName) && File.Exists(item.DefaultShapeLibrary.FileName))
            {
              string shapeLibraryFileNameCopyTo = Path.Combine(shapeLibraryFolder, Path.GetFileName(item.DefaultShapeLibrary.FileName));
              if (!File.Exists(shapeLibraryFileNameCopyTo))
              {
                File.Copy(item.DefaultShapeLibrary.FileName, shapeLibraryFileNameCopyTo);
              }
            }
          }

          var text = JsonConvert.SerializeObject(wiz);
          File.WriteAllText(Path.Combine(tempPath, wiz.Name + ".wizard.json"), text);

          // Then zip up everything into the stuff
          if (File.Exists(saveFileDialog.FileName))
            File.Delete(saveFileDialog.FileName);

          // Passing false puts entries at the archive root, such as Drawings/a.x, matching
          // import's paths; the earlier delete is needed since CreateFromDirectory throws when the
          // target exists.
          ZipFile.CreateFromDirectory(tempPath, saveFileDialog.FileName, CompressionLevel.Fastest, false);

          // Then delete our temp folder tree
          Directory.Delete(tempPath, true);
        }
      }
    }
  }
}
