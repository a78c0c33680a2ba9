/*
 * Implements an Add-in Express task pane that lets the user browse play libraries and place their
 * files into the slots of the active playbook, through the controller obtained in OnLoad. The
 * selectedLibrary field decides where files come from: either a local folder tree built lazily
 * from settings, or folders and files fetched from the LearnToWin service for L2W. Picking a
 * folder fills lbFiles (Standard tab) and listBoxSearchPlays (Advanced tab) with the same sorted
 * files, and lbFiles also starts with the "Blank Drawing" string that the add, update and insert
 * actions recognise. The Advanced tab builds an ordered list in listBoxSelectedPlays, which is
 * added to the document or written over it in one pass. UpdatePanelUI recomputes button states
 * after list, selection and slot changes and after controller events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Models;

namespace MileNor.TaskPanels
{
    /// <summary>
    /// Implements IPanel so the host can notify the pane through Showing and Hiding; Showing
    /// re-applies the license-based toolbar visibility.
    /// </summary>
    public class MainPanel : ADXPowerPointTaskPane, IPanel
    {
        /// <summary>
        /// Assigned in OnLoad rather than in the constructor, so members that use it assume OnLoad
        /// has run; IPanel.Showing skips its work while it is still null.
        /// </summary>
        private IPlayBookController playBookController;
        /// <summary>
        /// Receives a notification on each keystroke in txtSearch, and its Idled event triggers the
        /// actual search in Assistant_Idled; 600 is the value passed to its constructor.
        /// </summary>
        private TypeAssistant assistant;
        /// <summary>
        /// Defaults to Play, which matches the Master toolbar button that the designer marks
        /// checked; each library button handler overwrites it before it calls ReloadFiles.
        /// </summary>
        private LibraryType selectedLibrary = LibraryType.Play;

        /// <summary>
        /// Library sources behind the toolbar buttons. L2W is read from the LearnToWin service, and
        /// every other value maps to a local root folder in LoadLocalFileFolder.
        /// </summary>
        private enum LibraryType
        {
            Play = 0,
            Image = 1,
            Video = 2,
            Import = 3,
            L2W = 4,
            LANTATRA = 5,
            Hudl = 6,
            QwikCut = 7,
        }

        #region Init

        /// <summary>
        /// Builds only the controls and the search assistant; anything that needs the controller
        /// waits for OnLoad. The preview area starts collapsed until UpdatePreview reads the
        /// ShowPreview setting.
        /// </summary>
        public MainPanel()
        {
            InitializeComponent();

            assistant = new TypeAssistant(600);
            assistant.Idled += Assistant_Idled;
            splitContainerFilesPreview.Panel2Collapsed = true;
            splitContainerFilesPreview.Panel2.Hide();
            // Under PowerPoint the Advanced-tab menu labels are switched to Presentation and Slide
            // wording; otherwise the designer's Document and Page text stays.
            if (Helpers.Utility.HostType() == AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint)
            {
                documentToolStripMenuItem.Text = "Presentation";
                pageToolStripMenuItem.Text = "Slide";
                toolStripMenuItemUpdatePage.Text = "Update Slide";
                toolStripMenuItemUpdateDocument.Text = "Update Presentation";
                toolStripMenuItemAddToDocument.Text = "Add to Presentation";
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Runs after the base call, so the pane is left hidden once its handle has been
            // created.
            Visible = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // ActiveSlotChanged only refreshes button state through UpdatePanelUIInvoke, while
            // DrawingPathChanged rebuilds the folder tree and the file lists.
            playBookController = AddinModule.CurrentInstance.PlaybookController;
            playBookController.ActiveSlotChanged += PlayBookController_ActiveSlotChanged;
            playBookController.DrawingPathChanged += PlayBookController_DrawingPathChanged;
            toolStripBtnVideos.Visible = playBookController.SuportsVideo;
            toolStripBtnLANTATRAImport.Visible = playBookController.LicenseManager.AllowLANTATRAExtension;
            // UpdateSortUI runs before ReloadFiles so the sort menu already shows the stored order
            // that SortFiles applies to the first listing.
            UpdateSortUI();
            ReloadFiles();
            UpdatePreview();
        }
        /// <summary>
        /// Clears all four check marks first so that exactly one is checked afterwards. Any stored
        /// value other than the three named orders, including an unset one, is shown as name
        /// ascending, which is the same fallback SortFiles uses.
        /// </summary>
        private void UpdateSortUI()
        {
            nameAscendingToolStripMenuItem.Checked = false;
            nameDescendingToolStripMenuItem.Checked = false;
            newestToOldestToolStripMenuItem.Checked = false;
            oldestToNewestToolStripMenuItem.Checked = false;
            switch (Settings.Default.LocalFilesSortOrder)
            {
                case "nameDesc":
                    sortToolStripMenuItem.Text = "Sort by Name Desc";
                    nameDescendingToolStripMenuItem.Checked = true;
                    break;
                case "newToOld":
                    sortToolStripMenuItem.Text = "Sort New to Old";
                    newestToOldestToolStripMenuItem.Checked = true;
                    break;
                case "oldToNew":
                    sortToolStripMenuItem.Text = "Sort Old to New";
                    oldestToNewestToolStripMenuItem.Checked = true;
                    break;
                default:
                    sortToolStripMenuItem.Text = "Sort by Name Asc";
                    nameAscendingToolStripMenuItem.Checked = true;
                    break;
            }
        }
        #endregion
        #region Load Files
        /// <summary>
        /// Clears the tree before either branch runs. A library whose root cannot be reached
        /// therefore leaves the tree empty, and LoadFilesListBox then lists only "Blank Drawing".
        /// </summary>
        private void LoadFileFolder()
        {
            tvFolders.Nodes.Clear();
            if (selectedLibrary == LibraryType.L2W)
            {
                LoadL2WFileFolder();
            }
            else
            {
                LoadLocalFileFolder();
            }
        }
        private void LoadLocalFileFolder()
        {
            // Stays null for any library value that has no case below, and the Directory check at
            // the end turns that into an empty tree.
            string rootFolder = null;
            switch (selectedLibrary)
            {
                case LibraryType.Play:
                    rootFolder = playBookController.DrawingFolder;
                    break;
                case LibraryType.LANTATRA:
                    // When a settings object like this is null, the library falls back to the
                    // default folder defined on its settings type; the Hudl and QwikCut cases
                    // follow the same pattern.
                    if (Settings.Default.ThunderCloudSettings != null)
                    {
                        rootFolder = Settings.Default.ThunderCloudSettings.CatapultFolder;
                    }
                    else
                    {
                        rootFolder = Core.ThunderCloud.ThunderCloudSettings.DefaultCatapultFolder;
                    }
                    break;
                case LibraryType.Image:
                    rootFolder = Settings.Default.ImagesPath;
                    break;
                case LibraryType.Video:
                    rootFolder = Settings.Default.VideosPath;
                    break;
                case LibraryType.Import:
                    rootFolder = Settings.Default.LANTATRASettings.SaveFilesFolder;
                    break;
                case LibraryType.Hudl:
                    if (Settings.Default.HudlSettings != null)
                    {
                        rootFolder = Settings.Default.HudlSettings.HudlFolder;
                    }
                    else
                    {
                        rootFolder = Core.Hudl.HudlSettings.DefaultHudlFolder;
                    }
                    break;
                case LibraryType.QwikCut:
                    if (Settings.Default.QwikCutSettings != null)
                    {
                        rootFolder = Settings.Default.QwikCutSettings.QwikCutFolder;
                    }
                    else
                    {
                        rootFolder = Core.QwikCut.QwikCutSettings.DefaultQwikCutFolder;
                    }
                    break;
            }
            // The root node's text is the full folder path, so TreeNode.FullPath on any descendant
            // joins it with the child names using the tree's separator. For example, root D:\Lib
            // plus child Run gives D:\Lib\Run; LoadLocalFiles and SearchForFiles both rely on
            // this.
            if (!string.IsNullOrEmpty(rootFolder) && Directory.Exists(rootFolder))
            {
                TreeNode rootNode = new TreeNode(rootFolder);
                tvFolders.Nodes.Add(rootNode);
                FillLocalChildNodes(rootNode);
                tvFolders.Nodes[0].Expand();
            }
        }

        private void LoadL2WFileFolder()
        {
            // Builds a tree one level deep. Each folder node carries its Folder object in Tag for
            // LoadL2WFiles, while the root has no Tag, so selecting the root lists no files.
            // Nothing is added when the service is not connected.
            if (Core.LearnToWin.LearnToWinAPIService.IsConnected)
            {
                TreeNode rootNode = new TreeNode("Learn To Win Playbook");
                tvFolders.Nodes.Add(rootNode);
                List<Core.LearnToWin.Folder> folders = Core.LearnToWin.LearnToWinAPIService.GetFolders();
                foreach (Core.LearnToWin.Folder folder in folders)
                {
                    TreeNode node = new TreeNode(folder.Title);
                    node.Tag = folder;
                    rootNode.Nodes.Add(node);
                }
                rootNode.Expand();
            }
        }

        /// <summary>
        /// Adds one node per immediate subfolder, ordered by name, each with a "*" placeholder
        /// child. The placeholder makes the tree draw an expand glyph without reading deeper
        /// levels, and tvFolders_BeforeExpand swaps it for the real children. Errors, such as an
        /// unreadable folder, are reported and leave the node unfilled.
        /// </summary>
        private void FillLocalChildNodes(TreeNode node)
        {
            try
            {
                DirectoryInfo nodeDirInfo = new DirectoryInfo(node.FullPath);
                foreach (DirectoryInfo subDirectory in nodeDirInfo.GetDirectories().OrderBy(x => x.Name))
                {
                    TreeNode newNode = new TreeNode(subDirectory.Name);
                    node.Nodes.Add(newNode);
                    newNode.Nodes.Add("*");
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Resets the search text and both file lists, then puts "Blank Drawing" first in lbFiles
        /// only; listBoxSearchPlays gets just the files. Called after folder selection, sort
        /// changes, clearing the search and file operations.
        /// </summary>
        public void LoadFilesListBox()
        {
            try
            {
                txtSearch.Text = "";
                lbFiles.Items.Clear();
                listBoxSearchPlays.Items.Clear();
                // A plain string, unlike the FileHelper items, so the action methods tell it apart
                // by a failed cast followed by a text comparison.
                lbFiles.Items.Add("Blank Drawing");
                if (selectedLibrary == LibraryType.L2W)
                {
                    LoadL2WFiles();
                }
                else
                {
                    LoadLocalFiles();
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Lists only the files directly inside the selected folder, not those in subfolders. If no
        /// node is selected, or its path no longer exists, only the blank entry remains.
        /// </summary>
        private void LoadLocalFiles()
        {
            if (tvFolders.SelectedNode != null && Directory.Exists(tvFolders.SelectedNode.FullPath))
            {
                DirectoryInfo nodeDirInfo = new DirectoryInfo(tvFolders.SelectedNode.FullPath);
                IEnumerable<FileInfo> fileInfos = null;
                switch (selectedLibrary)
                {
                    case LibraryType.Play:
                    case LibraryType.Import:
                    case LibraryType.LANTATRA:
                    case LibraryType.Hudl:
                    case LibraryType.QwikCut:
                        // For Plays only we will add the *.vsd so all the conversions are listed too.
                        FileInfo[] ppts = nodeDirInfo.GetFiles("*.ppt*", SearchOption.TopDirectoryOnly);
                        // The trailing wildcard makes .ppt, .pptx and .pptm all match, and
                        // likewise the .vsd family; the two arrays are concatenated and then
                        // ordered by SortFiles.
                        FileInfo[] vsds = nodeDirInfo.GetFiles("*.vsd*", SearchOption.TopDirectoryOnly);
                        fileInfos = ppts.Concat(vsds);
                        break;
                    case LibraryType.Image:
                        // Images and videos are filtered by the extension lists that the
                        // controller reports as supported.
                        fileInfos = PlayFile.GetFilesByExtensions(nodeDirInfo, playBookController.SupportImageTypes);
                        break;
                    case LibraryType.Video:
                        fileInfos = PlayFile.GetFilesByExtensions(nodeDirInfo, playBookController.SupportVideoTypes);
                        break;
                }
                foreach (FileInfo file in SortFiles(fileInfos))
                {
                    // Skips files that disappeared between enumeration and listing.
                    if (file.Exists)
                    {
                        lbFiles.Items.Add((FileHelper)file);
                        listBoxSearchPlays.Items.Add((FileHelper)file);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the selected folder's files from the service each time. A null result, a node
        /// without a Folder tag such as the root, or no selection leaves only the blank entry. One
        /// FileHelper object is shared by both list boxes here.
        /// </summary>
        private void LoadL2WFiles()
        {
            if (tvFolders.SelectedNode != null)
            {
                Core.LearnToWin.Folder folder = tvFolders.SelectedNode.Tag as Core.LearnToWin.Folder;
                if (folder != null)
                {
                    List<Core.LearnToWin.File> files = Core.LearnToWin.LearnToWinAPIService.GetFilesForFolder(folder.Id);
                    if (files != null)
                    {
                        foreach (Core.LearnToWin.File file in files)
                        {
                            FileHelper fh = new FileHelper(file);
                            lbFiles.Items.Add(fh);
                            listBoxSearchPlays.Items.Add(fh);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refills the lists, then refreshes the buttons and the preview, because both of those
        /// read lbFiles after the refill.
        /// </summary>
        private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                LoadFilesListBox();
                UpdatePanelUI();
                UpdatePreview();
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Fills a folder only once: after the placeholder has been replaced, the first child is a
        /// real folder and the node is left alone.
        /// </summary>
        private void tvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Nodes[0].Text == "*")
            {
                e.Node.Nodes.Clear();
                FillLocalChildNodes(e.Node);
            }
        }

        /// <summary>
        /// Each keystroke only notifies the assistant; the search itself runs later in
        /// Assistant_Idled.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            assistant.TextChanged();
        }

        /// <summary>
        /// Runs the search on the control's thread through Invoke. An empty box restores the normal
        /// folder listing; otherwise both lists are replaced by the search results, without the
        /// "Blank Drawing" entry.
        /// </summary>
        private void Assistant_Idled(object sender, EventArgs e)
        {
            // Send to WinMain for processing
            Invoke(new MethodInvoker(() =>
            {
                if (string.IsNullOrEmpty(txtSearch.Text))
                {
                    LoadFilesListBox();
                }
                else
                {
                    lbFiles.Items.Clear();
                    listBoxSearchPlays.Items.Clear();
                    FileInfo[] files = SearchForFiles(txtSearch.Text);
                    if (files != null)
                    {
                        // SearchForFiles already orders its results by name; SortFiles then
                        // reorders them by the sort the user chose.
                        foreach (FileInfo file in SortFiles(files))
                        {
                            if (file.Exists)
                            {
                                lbFiles.Items.Add((FileHelper)file);
                                listBoxSearchPlays.Items.Add((FileHelper)file);
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Maps the stored setting to an ordering: nameDesc, newToOld (latest LastWriteTime first)
        /// or oldToNew, with anything else sorting by name ascending. The result is deferred, so
        /// file times are read when the caller enumerates it.
        /// </summary>
        private IEnumerable<FileInfo> SortFiles(IEnumerable<FileInfo> files)
        {
            switch (Settings.Default.LocalFilesSortOrder)
            {
                case "nameDesc":
                    return files.OrderByDescending(x => x.Name);
                case "newToOld":
                    return files.OrderByDescending(x => x.LastWriteTime);
                case "oldToNew":
                    return files.OrderBy(x => x.LastWriteTime);
                default:
                    return files.OrderBy(x => x.Name);
            }
        }

        /// <summary>
        /// Searches the selected folder and all its subfolders. The first space-separated token
        /// goes into the file pattern, and each later token must appear, ignoring case, in the file
        /// name without its extension. For example, "trips right" matches "*trips*.ppt*" and
        /// "*trips*.vsd*", then keeps only the names that also contain "right". Only these play and
        /// drawing extensions are searched, whichever library is selected. On an error the message
        /// is reported and whatever was collected so far is returned.
        /// </summary>
        private FileInfo[] SearchForFiles(string searchStr)
        {
            List<FileInfo> files = new List<FileInfo>();
            try
            {
                if (tvFolders.SelectedNode != null)
                {
                    string[] searchTokens = searchStr.Split(' ');
                    // Split returns at least one element, so this check passes even for an empty
                    // string. Repeated spaces yield empty tokens; IndexOf finds an empty token in
                    // every name, so such tokens filter nothing out.
                    if (searchTokens.Length > 0)
                    {
                        DirectoryInfo nodeDirInfo = new DirectoryInfo(tvFolders.SelectedNode.FullPath);
                        FileInfo[] ppts = nodeDirInfo.GetFiles($"*{GetSafeSearch(searchTokens[0])}*.ppt*", SearchOption.AllDirectories);
                        FileInfo[] vsds = nodeDirInfo.GetFiles($"*{GetSafeSearch(searchTokens[0])}*.vsd*", SearchOption.AllDirectories);
                        files.AddRange(ppts.Concat(vsds).OrderBy(x => Path.GetFileNameWithoutExtension(x.Name)));
                        for (int i = 1; i < searchTokens.Length; i++)
                        {
                            // ToList forces each filter to run immediately; left deferred, every
                            // lambda would read the shared loop variable i only after the loop had
                            // ended.
                            files = files.Where(x => Path.GetFileNameWithoutExtension(x.Name).IndexOf(searchTokens[i], StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            return files.ToArray();
        }

        /// <summary>
        /// Removes each character that is not allowed in file names by splitting on those
        /// characters and joining the pieces, so "a:b?" becomes "ab". This also drops * and ?, so a
        /// token cannot add its own wildcards to the pattern.
        /// </summary>
        private string GetSafeSearch(string search)
        {
            return string.Join("", search.Split(Path.GetInvalidFileNameChars()));
        }
        #endregion
        #region Operations
        /// <summary>
        /// Reloading the folder listing also empties the search box.
        /// </summary>
        private void btnClearSearch_Click(object sender, EventArgs e)
        {
            LoadFilesListBox();
        }

        private void btnAddPlay_Click(object sender, EventArgs e)
        {
            AddPlayToNextEmptySlot();
        }

        /// <summary>
        /// Double-clicking a file behaves the same as the Add button.
        /// </summary>
        private void lbFiles_DoubleClick(object sender, EventArgs e)
        {
            AddPlayToNextEmptySlot();
        }

        private void btnBlankPlay_Click(object sender, EventArgs e)
        {
            MakeSlectedSlotBlank();
        }

        private void btnUpdatePlay_Click(object sender, EventArgs e)
        {
            UpdatePlayForSelectedSlot();
        }

        private void btnInsertPlay_Click(object sender, EventArgs e)
        {
            InsertPlayAtSelectedSlot();
        }

        /// <summary>
        /// Clears the active slot using the mode picked in cmbDeleteType, then refreshes the
        /// buttons because the slot may no longer be filled.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                playBookController.ClearSelectedSlot(GetDeleteType());
                UpdatePanelUI();
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Does nothing when no template is selected. A failed FileHelper cast combined with the
        /// "Blank Drawing" text means a blank slot. Remote files are downloaded before the
        /// controller receives them.
        /// </summary>
        private void AddPlayToNextEmptySlot()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (playBookController.SelectedTemplate != null)
                {
                    FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
                    if (fileHelper == null)
                    {
                        if (lbFiles.SelectedItem as string == "Blank Drawing")
                        {
                            playBookController.MakeBlankToNextEmptySlot();
                        }
                    }
                    else
                    {
                        if (fileHelper.IsRemoteFile)
                        {
                            Core.LearnToWin.LearnToWinAPIService.DownloadFile(fileHelper);
                        }
                        playBookController.AddPlayToNextEmptySlot(fileHelper);
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Walks the Advanced list from top to bottom, so slots are filled in list order and blank
        /// entries become blank slots. An exception stops the loop at the failing item and skips
        /// the renumbering.
        /// </summary>
        private void AddPlaysToNextEmptySlot()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (playBookController.SelectedTemplate != null)
                {
                    for (int i = 0; i < listBoxSelectedPlays.Items.Count; ++i)
                    {
                        FileHelper fileHelper = listBoxSelectedPlays.Items[i] as FileHelper;
                        if (fileHelper == null)
                        {
                            if (listBoxSelectedPlays.Items[i] as string == "Blank Drawing")
                            {
                                playBookController.MakeBlankToNextEmptySlot();
                            }
                        }
                        else
                        {
                            if (fileHelper.IsRemoteFile)
                            {
                                Core.LearnToWin.LearnToWinAPIService.DownloadFile(fileHelper);
                            }
                            playBookController.AddPlayToNextEmptySlot(fileHelper);
                        }
                        // Processes pending window messages between items so the pane can repaint
                        // during a long run.
                        Application.DoEvents();
                    }
                    // Renumbering happens once, after all items have been placed, rather than once
                    // per item.
                    playBookController.ActivePlayBook?.UpdateNumbering();
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Replaces the active slot's content with the selected file, or blanks the slot for the
        /// blank entry; with nothing selected, nothing happens.
        /// </summary>
        private void UpdatePlayForSelectedSlot()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
                if (fileHelper == null)
                {
                    if (lbFiles.SelectedItem as string == "Blank Drawing")
                    {
                        playBookController.MakeSelectedSlotBlank();
                    }
                }
                else
                {
                    playBookController.UpdateSelectedSlotWithPlay(fileHelper);
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        public void MakeSlectedSlotBlank()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                playBookController.MakeSelectedSlotBlank();
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Inserts at the active slot; the blank entry is passed to the controller as null.
        /// </summary>
        private void InsertPlayAtSelectedSlot()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
                if (fileHelper == null)
                {
                    if (lbFiles.SelectedItem as string == "Blank Drawing")
                    {
                        playBookController.InsertSelectedSlotWithPlay(null);
                    }
                }
                else
                {
                    playBookController.InsertSelectedSlotWithPlay(fileHelper);
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The InvokeRequired check lets ActiveSlotChanged arrive on another thread; in that case
        /// Invoke marshals the refresh onto the control's thread.
        /// </summary>
        private void UpdatePanelUIInvoke()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => UpdatePanelUI()));
            }
            else
            {
                UpdatePanelUI();
            }
        }

        /// <summary>
        /// Derives button states from the current slot, template and list contents, so callers only
        /// need to call it after changing any of these. Update, Insert and Blank need an active
        /// slot, Clear and its mode box need that slot to be filled or blank, and Add needs a
        /// template. The Advanced document actions need both a non-empty selected list and a
        /// template.
        /// </summary>
        private void UpdatePanelUI()
        {
            ISlot selectedSlot = playBookController.ActiveSlot;
            btnAddPlay.Enabled = playBookController.SelectedTemplate != null;
            btnUpdatePlay.Enabled = btnInsertPlay.Enabled = selectedSlot != null;
            btnBlankPlay.Enabled = selectedSlot != null;
            btnClear.Enabled = cmbDeleteType.Enabled = selectedSlot != null && (selectedSlot.IsFilled || selectedSlot.IsBlank);
            // Searching needs a folder node to search under.
            txtSearch.Enabled = btnClearSearch.Enabled = tvFolders.SelectedNode != null;

            bool searchPlaysSelected = SearchPlaysSelected();
            bool selectedPlaysSelected = SelectedPlaysSelected();
            toolStripButtonAdd.Enabled = searchPlaysSelected;
            toolStripButtonAddAll.Enabled = listBoxSearchPlays.Items.Count > 0;
            buttonTop.Enabled = buttonUp.Enabled = buttonDown.Enabled = buttonBottom.Enabled = toolStripButtonRemoveSelected.Enabled = selectedPlaysSelected;
            toolStripButtonRemoveAll.Enabled = listBoxSelectedPlays.Items.Count > 0;

            bool addPlaysToDoc = listBoxSelectedPlays.Items.Count > 0 && playBookController.SelectedTemplate != null;
            toolStripMenuItemAddToDocument.Enabled = addPlaysToDoc;
            toolStripMenuItemUpdatePage.Enabled = toolStripMenuItemUpdateDocument.Enabled = addPlaysToDoc;

            // The clipboard is checked only here, so this button reflects the clipboard contents
            // as of the last refresh.
            btnUpdateFromClipboard.Enabled = selectedSlot != null && Core.Helpers.Clipboard.HasImage();
            btnAddFromClipboard.Enabled = playBookController.SelectedTemplate != null;
            // Edit and Save As are enabled only for a local FileHelper; the blank entry and remote
            // files leave them disabled.
            FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
            bool copyEditVisible = false;
            if (fileHelper != null)
            {
                copyEditVisible = !fileHelper.IsRemoteFile;
            }
            btnEditPlay.Enabled = btnCopyPlay.Enabled = copyEditVisible;
        }

        /// <summary>
        /// Returns on the first selected index, and false for an empty list.
        /// </summary>
        private bool SearchPlaysSelected()
        {
            for (int i = 0; i < listBoxSearchPlays.Items.Count; ++i)
            {
                if (listBoxSearchPlays.GetSelected(i))
                    return true;
            }
            return false;
        }

        private bool SelectedPlaysSelected()
        {
            for (int i = 0; i < listBoxSelectedPlays.Items.Count; ++i)
            {
                if (listBoxSelectedPlays.GetSelected(i))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the combo text to a delete mode: "Slide Up Book" gives ScrollUpBook and "Slide Up
        /// Page" gives ScrollUpPage, while "Leave" or no selection falls through to Leave. These
        /// texts must match the items added in InitializeComponent.
        /// </summary>
        private DeleteType GetDeleteType()
        {
            string deleteType = cmbDeleteType.SelectedItem as string;
            switch (deleteType)
            {
                case "Slide Up Book":
                    return DeleteType.ScrollUpBook;
                case "Slide Up Page":
                    return DeleteType.ScrollUpPage;
                default:
                    return DeleteType.Leave;
            }
        }

        /// <summary>
        /// Builds the tree first and the lists second, because LoadFilesListBox reads the tree's
        /// selected node.
        /// </summary>
        internal void ReloadFiles()
        {
            LoadFileFolder();
            LoadFilesListBox();
        }
        #endregion
        #region Library Events

        /// <summary>
        /// The wait cursor covers thumbnail generation, and finally restores it even if the refresh
        /// throws.
        /// </summary>
        private void lbFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                UpdatePreview();
                UpdatePanelUI();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void PlayBookController_ActiveSlotChanged(object sender, EventArgs e)
        {
            UpdatePanelUIInvoke();
        }

        /// <summary>
        /// The drawing folder changed, so the tree and lists are rebuilt and the preview is
        /// refreshed for the now-empty selection.
        /// </summary>
        private void PlayBookController_DrawingPathChanged(object sender, EventArgs e)
        {
            ReloadFiles();
            UpdatePreview();
        }

        /// <summary>
        /// Copies the clicked play into the selected list; duplicates are allowed.
        /// </summary>
        private void listBoxSearchPlays_DoubleClick(object sender, EventArgs e)
        {
            AddPlayToSelectListBox();
            UpdatePanelUI();
        }

        private void listBoxSearchPlays_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePanelUI();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            AddSelectedPlaysToSelectListBox();
            UpdatePanelUI();
        }

        private void buttonAddAll_Click(object sender, EventArgs e)
        {
            AddAllPlaysToSelectListBox();
            UpdatePanelUI();
        }

        /// <summary>
        /// Removes the clicked play from the selected list; blank entries are strings and cannot be
        /// removed this way.
        /// </summary>
        private void listBoxSelectedPlays_DoubleClick(object sender, EventArgs e)
        {
            DeletePlayFromSelectListBox();
            UpdatePanelUI();
        }

        private void listBoxSelectedPlays_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePanelUI();
        }
        #endregion

        /// <summary>
        /// Disposes the previous image first, so its bitmap is released even when no new preview
        /// follows. With ShowPreview off, the lower pane is collapsed. With it on, a thumbnail is
        /// shown only for a selected file that exists on disk, and thumbnail errors are reported
        /// instead of rethrown.
        /// </summary>
        private void UpdatePreview()
        {
            if (pbPreview.Image != null)
            {
                pbPreview.Image.Dispose();
                pbPreview.Image = null;
            }
            if (Settings.Default.ShowPreview)
            {
                splitContainerFilesPreview.Panel2Collapsed = false;
                splitContainerFilesPreview.Panel2.Show();
                FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
                if (fileHelper != null)
                {
                    if (fileHelper != null && File.Exists(fileHelper.FullName))
                    {
                        try
                        {
                            pbPreview.Image = playBookController.GetThumbnail(fileHelper.FullName, true);
                        }
                        catch (Exception ex)
                        {
                            Core.Helpers.MessageHandler.HandleException("Thumbnail", ex.Message, ex, true);
                        }
                    }
                }
            }
            else
            {
                splitContainerFilesPreview.Panel2Collapsed = true;
                splitContainerFilesPreview.Panel2.Hide();
            }

        }

        private void dataGridViewPlays_SelectionChanged(object sender, EventArgs e)
        {
            UpdatePanelUI();
        }

        /// <summary>
        /// Adds only SelectedItem, not every highlighted entry; AddSelectedPlaysToSelectListBox
        /// handles multi-selection.
        /// </summary>
        private void AddPlayToSelectListBox()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                FileHelper fileHelper = listBoxSearchPlays.SelectedItem as FileHelper;
                if (fileHelper != null)
                {
                    listBoxSelectedPlays.Items.Add(fileHelper);
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void DeletePlayFromSelectListBox()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                FileHelper fileHelper = listBoxSelectedPlays.SelectedItem as FileHelper;
                if (fileHelper != null)
                {
                    listBoxSelectedPlays.Items.Remove(fileHelper);
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Appends the highlighted search results after the existing entries, keeping their order
        /// in the search list.
        /// </summary>
        private void AddSelectedPlaysToSelectListBox()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                for (int i = 0; i < listBoxSearchPlays.Items.Count; ++i)
                {
                    if (listBoxSearchPlays.GetSelected(i))
                    {
                        FileHelper fileHelper = listBoxSearchPlays.Items[i] as FileHelper;
                        if (fileHelper != null)
                        {
                            listBoxSelectedPlays.Items.Add(fileHelper);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Walks from the last index down, so each RemoveAt leaves the indices still to be checked
        /// unchanged; an upward pass would skip the item that slides into a removed position.
        /// </summary>
        private void DeleteSelectedPlaysFromSelectListBox()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                for (int i = listBoxSelectedPlays.Items.Count - 1; i >= 0; --i)
                {
                    if (listBoxSelectedPlays.GetSelected(i))
                    {
                        listBoxSelectedPlays.Items.RemoveAt(i);
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Copies every search result, including ones that are already in the selected list.
        /// </summary>
        private void AddAllPlaysToSelectListBox()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                listBoxSelectedPlays.Items.AddRange(listBoxSearchPlays.Items);
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void DeleteAllPlaysFromSelectListBox()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                listBoxSelectedPlays.Items.Clear();
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void buttonTop_Click(object sender, EventArgs e)
        {
            MoveToTop();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveUp();
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveDown();
        }

        private void buttonBottom_Click(object sender, EventArgs e)
        {
            MoveToBottom();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedPlaysFromSelectListBox();
            UpdatePanelUI();
        }

        private void buttonDeleteAll_Click(object sender, EventArgs e)
        {
            DeleteAllPlaysFromSelectListBox();
            UpdatePanelUI();
        }

        private void buttonAddPlays_Click(object sender, EventArgs e)
        {
            AddPlaysToNextEmptySlot();
        }

        /// <summary>
        /// Moves the highlighted plays to the top, keeping their relative order, and toIndex counts
        /// how many have moved. With A B C D and B, C highlighted, B goes to index 0 giving B A C
        /// D, then C goes to index 1 giving B C A D. An item is moved only when the item above it
        /// is not highlighted.
        /// </summary>
        private void MoveToTop()
        {
            int toIndex = 0;
            for (int i = 0; i < listBoxSelectedPlays.Items.Count; ++i)
            {
                if (listBoxSelectedPlays.GetSelected(i))
                {
                    if (i > 0)
                    {
                        if (!listBoxSelectedPlays.GetSelected(i - 1))
                        {
                            object item = listBoxSelectedPlays.Items[i];
                            listBoxSelectedPlays.Items.RemoveAt(i);
                            listBoxSelectedPlays.Items.Insert(toIndex, item);
                            listBoxSelectedPlays.SetSelected(toIndex, true);
                            ++toIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A forward pass that moves each highlighted item up one place, and SetSelected restores
        /// the highlight at the new index. A B C with C highlighted becomes A C B. With A B C D and
        /// C, D highlighted, C moves first, then D follows it, giving A C D B.
        /// </summary>
        private void MoveUp()
        {
            for (int i = 0; i < listBoxSelectedPlays.Items.Count; ++i)
            {
                if (listBoxSelectedPlays.GetSelected(i))
                {
                    if (i > 0)
                    {
                        if (!listBoxSelectedPlays.GetSelected(i - 1))
                        {
                            object item = listBoxSelectedPlays.Items[i];
                            listBoxSelectedPlays.Items.RemoveAt(i);
                            listBoxSelectedPlays.Items.Insert(i - 1, item);
                            listBoxSelectedPlays.SetSelected(i - 1, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveUp run from the bottom. Going downward means an item just moved to i + 1
        /// is not visited again, whereas a forward pass would keep pushing it further down. A B C
        /// with A highlighted becomes B A C.
        /// </summary>
        private void MoveDown()
        {
            int max = listBoxSelectedPlays.Items.Count - 1;
            for (int i = max; i > -1; --i)
            {
                if (listBoxSelectedPlays.GetSelected(i))
                {
                    if (i < max)
                    {
                        if (!listBoxSelectedPlays.GetSelected(i + 1))
                        {
                            object item = listBoxSelectedPlays.Items[i];
                            listBoxSelectedPlays.Items.RemoveAt(i);
                            listBoxSelectedPlays.Items.Insert(i + 1, item);
                            listBoxSelectedPlays.SetSelected(i + 1, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveToTop from the end: toIndex starts at the last index and decreases with
        /// each moved item. With A B C D and A, B highlighted, B goes to index 3 giving A C D B,
        /// then A goes to index 2 giving C D A B.
        /// </summary>
        private void MoveToBottom()
        {
            int max = listBoxSelectedPlays.Items.Count - 1;
            int toIndex = max;
            for (int i = max; i > -1; --i)
            {
                if (listBoxSelectedPlays.GetSelected(i))
                {
                    if (i < max)
                    {
                        if (!listBoxSelectedPlays.GetSelected(i + 1))
                        {
                            object item = listBoxSelectedPlays.Items[i];
                            listBoxSelectedPlays.Items.RemoveAt(i);
                            listBoxSelectedPlays.Items.Insert(toIndex, item);
                            listBoxSelectedPlays.SetSelected(toIndex, true);
                            --toIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each library button follows the same order: uncheck all buttons, check itself, set
        /// selectedLibrary, then call ReloadFiles. ReloadFiles reads selectedLibrary, so the
        /// assignment has to come before it.
        /// </summary>
        private void toolStripBtnPlays_Click(object sender, EventArgs e)
        {
            DisableToolbarItems();
            ListBoxFilesVisible(true);
            SearchEnabled = true;
            toolStripBtnPlays.Checked = true;
            selectedLibrary = LibraryType.Play;
            ReloadFiles();
        }

        /// <summary>
        /// Wired to toolStripButtonCatapult in the designer. It selects LibraryType.LANTATRA, whose
        /// root folder comes from the ThunderCloud settings.
        /// </summary>
        private void toolStripButtonLANTATRA_Click(object sender, EventArgs e)
        {
            DisableToolbarItems();
            ListBoxFilesVisible(true);
            SearchEnabled = true;
            toolStripButtonCatapult.Checked = true;
            selectedLibrary = LibraryType.LANTATRA;
            ReloadFiles();
        }

        private void toolStripBtmImages_Click(object sender, EventArgs e)
        {
            DisableToolbarItems();
            ListBoxFilesVisible(true);
            SearchEnabled = true;
            toolStripBtmImages.Checked = true;
            selectedLibrary = LibraryType.Image;
            ReloadFiles();
        }

        private void toolStripBtnVideos_Click(object sender, EventArgs e)
        {
            DisableToolbarItems();
            ListBoxFilesVisible(true);
            SearchEnabled = true;
            toolStripBtnVideos.Checked = true;
            selectedLibrary = LibraryType.Video;
            ReloadFiles();
        }

        /// <summary>
        /// Wired to toolStripBtnLANTATRAImport; it selects LibraryType.Import, whose root is the
        /// save folder in the LANTATRA settings.
        /// </summary>
        private void toolStripBtnLANTATRA_Click(object sender, EventArgs e)
        {
            DisableToolbarItems();
            ListBoxFilesVisible(true);
            SearchEnabled = true;
            toolStripBtnLANTATRAImport.Checked = true;
            selectedLibrary = LibraryType.Import;
            ReloadFiles();
        }

        /// <summary>
        /// Connects before switching libraries: first with a stored credential, then through the
        /// login dialog. If it is still not connected, the current library and its check mark stay
        /// as they were.
        /// </summary>
        private void toolStripButtonL2W_Click(object sender, EventArgs e)
        {
            if (!Core.LearnToWin.LearnToWinAPIService.IsConnected)
            {
                // A credential saved under "JALRITEC.LearnToWin" is tried before the login dialog is
                // shown. If the login is rejected, the credential is removed so the next attempt
                // prompts instead of repeating the same failure.
                var nc = AdysTech.CredentialManager.CredentialManager.GetCredentials("JALRITEC.LearnToWin", AdysTech.CredentialManager.CredentialType.Generic);
                if (nc != null)
                {
                    if (!Core.LearnToWin.LearnToWinAPIService.Login(nc.UserName, nc.Password))
                    {
                        AdysTech.CredentialManager.CredentialManager.RemoveCredentials("JALRITEC.LearnToWin", AdysTech.CredentialManager.CredentialType.Generic);
                    }
                }
            }
            if (!Core.LearnToWin.LearnToWinAPIService.IsConnected)
            {
                LoginToL2W();
            }
            if (Core.LearnToWin.LearnToWinAPIService.IsConnected)
            {
                DisableToolbarItems();
                ListBoxFilesVisible(true);
                // Search is turned off for this library, since SearchForFiles works on local
                // folder paths built from the tree.
                SearchEnabled = false;
                toolStripButtonL2W.Checked = true;
                selectedLibrary = LibraryType.L2W;
                ReloadFiles();
            }
        }

        private void toolStripButtonHudl_Click(object sender, EventArgs e)
        {
            DisableToolbarItems();
            ListBoxFilesVisible(true);
            SearchEnabled = true;
            toolStripButtonHudl.Checked = true;
            selectedLibrary = LibraryType.Hudl;
            ReloadFiles();
        }

        private void toolStripButtonQwikCut_Click(object sender, EventArgs e)
        {
            DisableToolbarItems();
            ListBoxFilesVisible(true);
            SearchEnabled = true;
            toolStripButtonQwikCut.Checked = true;
            selectedLibrary = LibraryType.QwikCut;
            ReloadFiles();
        }

        /// <summary>
        /// A write-only switch that enables or disables the search box and its clear button
        /// together.
        /// </summary>
        private bool SearchEnabled
        {
            set
            {
                txtSearch.Enabled = btnClearSearch.Enabled = value;
            }
        }

        /// <summary>
        /// Unchecks every library button so that the caller can check just one, which makes them
        /// behave like radio buttons.
        /// </summary>
        private void DisableToolbarItems()
        {
            toolStripBtnPlays.Checked = false;
            toolStripBtmImages.Checked = false;
            toolStripBtnVideos.Checked = false;
            toolStripBtnLANTATRAImport.Checked = false;
            toolStripButtonL2W.Checked = false;
            toolStripButtonCatapult.Checked = false;
            toolStripButtonHudl.Checked = false;
            toolStripButtonQwikCut.Checked = false;
        }

        private void ListBoxFilesVisible(bool visible)
        {
            lbFiles.Visible = visible;
        }

        /// <summary>
        /// The Login result is not checked here; the caller reads IsConnected again afterwards.
        /// Cancelling the dialog makes no login attempt.
        /// </summary>
        private void LoginToL2W()
        {
            using (Core.Forms.Login login = new Core.Forms.Login())
            {
                login.Title = "LearnToWin Login";
                if (login.ShowDialog() == DialogResult.OK)
                {
                    Core.LearnToWin.LearnToWinAPIService.Login(login.Username, login.Password);
                }
            }
        }

        /// <summary>
        /// Saves the clipboard image to a temporary PNG path, has the controller put it into the
        /// active slot, then deletes the file in finally whether or not that succeeded. A failed
        /// delete is ignored. The controller call returns before the delete, so it has to be
        /// finished with the file by then. Without an image nothing happens and no message is
        /// shown.
        /// </summary>
        private void btnPasteFromClipboard_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            string filePath = null;
            try
            {
                if (Core.Helpers.Clipboard.HasImage())
                {
                    using (var image = Core.Helpers.Clipboard.GetImage())
                    {
                        if (image != null)
                        {
                            filePath = PlayFile.GetRandomFilePathForExtension(".png");
                            image.Save(filePath);
                            FileInfo fi = new FileInfo(filePath);
                            playBookController.UpdateSelectedSlotWithPlay((FileHelper)fi);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                if (filePath != null)
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch { }
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Uses the same temporary-file sequence as btnPasteFromClipboard_Click, but fills the next
        /// empty slot and warns when the clipboard holds no image.
        /// </summary>
        private void btnAddFromClipboard_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            string filePath = null;
            try
            {
                if (Core.Helpers.Clipboard.HasImage())
                {
                    using (var image = Core.Helpers.Clipboard.GetImage())
                    {
                        if (image != null)
                        {
                            filePath = PlayFile.GetRandomFilePathForExtension(".png");
                            image.Save(filePath);
                            FileInfo fi = new FileInfo(filePath);
                            playBookController.AddPlayToNextEmptySlot((FileHelper)fi);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("An image must first be copied to the Clipboard before adding to Playbook.", "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.MessageHandler.HandleException(Helpers.Utility.HostTypeToString(), ex.Message, ex);
            }
            finally
            {
                if (filePath != null)
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch { }
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Appends the controller's file names to the selected list, turning each null or empty
        /// name into a blank entry so that positions line up with the document.
        /// </summary>
        private void buttonAddPlaybook_Click(object sender, EventArgs e)
        {
            IEnumerable<string> filenames = playBookController.GetFileNames();
            foreach (string filename in filenames)
            {
                if (string.IsNullOrEmpty(filename))
                {
                    listBoxSelectedPlays.Items.Add("Blank Drawing");
                }
                else
                {
                    FileHelper fh = new FileHelper(filename);
                    listBoxSelectedPlays.Items.Add(fh);
                }
            }
        }

        /// <summary>
        /// Builds a list parallel to listBoxSelectedPlays with null at each blank entry, so the
        /// controller receives every position unchanged.
        /// </summary>
        private void buttonUpdatePlays_Click(object sender, EventArgs e)
        {
            List<FileHelper> fileHelpers = new List<FileHelper>();
            foreach (object o in listBoxSelectedPlays.Items)
            {
                if (o is FileHelper)
                {
                    fileHelpers.Add(o as FileHelper);
                }
                else
                {
                    // Blank Drawing
                    fileHelpers.Add(null);
                }
            }
            playBookController.UpdatePlaybookWithPlays(fileHelpers);
        }

        /// <summary>
        /// Re-applies the license and capability checks each time the pane is shown, so toolbar
        /// visibility follows changes made while it was hidden. Skipped until OnLoad has set the
        /// controller.
        /// </summary>
        void IPanel.Showing()
        {
            if (playBookController != null)
            {
                toolStripBtnVideos.Visible = playBookController.SuportsVideo;
                toolStripBtnLANTATRAImport.Visible = playBookController.LicenseManager.AllowLANTATRAExtension;
                toolStripButtonCatapult.Visible = playBookController.LicenseManager.AllowCatapultExtension;
                toolStripButtonHudl.Visible = playBookController.LicenseManager.AllowHudlExtension;
                toolStripButtonQwikCut.Visible = playBookController.LicenseManager.AllowQuickCutExtension;
                toolStripButtonL2W.Visible = playBookController.LicenseManager.AllowLearnToWinExtension;
            }
        }

        void IPanel.Hiding()
        {

        }

        /// <summary>
        /// Returns null for this panel.
        /// </summary>
        TreeNode IPanel.SelectedNode
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Opens only local files, passing the stencil names stored in settings.
        /// </summary>
        private void btnEditPlay_Click(object sender, EventArgs e)
        {
            FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
            if (fileHelper != null)
            {
                if (!fileHelper.IsRemoteFile)
                {
                    playBookController.OpenPlay(fileHelper.FullName, Settings.Default.SelectedStencils.ToList());
                }
            }
        }

        /// <summary>
        /// After a successful Save As, the list is reloaded so the new file appears, and the copy
        /// is then opened for editing.
        /// </summary>
        private void btnCopyPlay_Click(object sender, EventArgs e)
        {
            FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
            if (fileHelper != null)
            {
                if (!fileHelper.IsRemoteFile)
                {
                    string newFileName;
                    if (SaveFileAs(fileHelper.FullName, out newFileName))
                    {
                        LoadFilesListBox();
                        UpdatePanelUI();
                        playBookController.OpenPlay(newFileName, Settings.Default.SelectedStencils.ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Shows a save dialog seeded with the source folder, name and extension; for example,
        /// ".pptx" becomes DefaultExt "pptx". Returns true with the chosen path on OK, and false
        /// with null on cancel.
        /// </summary>
        protected bool SaveFileAs(string fileName, out string newFileName)
        {
            bool retVal = false;
            newFileName = null;
            string ext = Path.GetExtension(fileName).Replace(".", "");
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = "Save Play As";
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(fileName);
                saveFileDialog.FileName = Path.GetFileName(fileName);
                saveFileDialog.DefaultExt = ext;
                saveFileDialog.Filter = Core.Constants.GetFilterForExtension(ext);
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Paths are compared in full form and ignoring case. Choosing the source
                    // itself skips the copy, because copying a file onto itself throws; any other
                    // existing target is overwritten.
                    if (!string.Equals(Path.GetFullPath(fileName), Path.GetFullPath(saveFileDialog.FileName), StringComparison.OrdinalIgnoreCase))
                    {
                        File.Copy(fileName, saveFileDialog.FileName, true);
                    }
                    newFileName = saveFileDialog.FileName;
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Shows the folder menu on right-click only when a node is selected; the menu then acts on
        /// tvFolders.SelectedNode.
        /// </summary>
        private void tvFolders_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && tvFolders.SelectedNode != null)
            {
                contextMenuStripFolders.Show(tvFolders, new System.Drawing.Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Quotes the path so that a folder with spaces reaches explorer.exe as one argument.
        /// </summary>
        private void contextMenuStripFolders_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Name == "openInFolderToolStripMenuItem" && tvFolders.SelectedNode != null && Directory.Exists(tvFolders.SelectedNode.FullPath))
            {
                string argument = "\"" + tvFolders.SelectedNode.FullPath + "\"";
                System.Diagnostics.Process.Start("explorer.exe", argument);
            }
        }

        /// <summary>
        /// The /select switch makes Explorer open the containing folder with this file highlighted.
        /// </summary>
        private void viewInFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
            if (fileHelper != null && !fileHelper.IsRemoteFile)
            {
                if (File.Exists(fileHelper.FullName))
                {
                    string argument = "/select, \"" + fileHelper.FullName + "\"";
                    System.Diagnostics.Process.Start("explorer.exe", argument);
                }
            }
        }

        /// <summary>
        /// Builds the new path from the entered name plus the original extension, in the same
        /// folder.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
            if (fileHelper != null && !fileHelper.IsRemoteFile)
            {
                // Rename (003) opens to the left of the cursor, its top edge level with the cursor, and gives
                // the new name only when the user confirms a changed one.
                {
                    if (Core.Forms.Rename.TryGetName(Path.GetFileNameWithoutExtension(fileHelper.Name), out string toRename))
                    {
                        string newFileName = toRename + Path.GetExtension(fileHelper.Name);
                        string newFile = Path.Combine(Path.GetDirectoryName(fileHelper.FullName), newFileName);
                        // This test is case-sensitive, so a case-only change such as Play.pptx to
                        // play.pptx goes ahead. File.Exists then finds that same file, and the
                        // case-insensitive test below keeps it from being deleted before the move.
                        if (newFile != fileHelper.FullName)
                        {
                            if (File.Exists(newFile))
                            {
                                if (MessageBox.Show($"The File {newFileName} already exists, do you want to overwrite it?",
                                  "MileNor", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                {
                                    if (!string.Equals(newFile, fileHelper.FullName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        File.Delete(newFile);
                                    }
                                    RenameSelectedItem(newFile);
                                }
                            }
                            else
                            {
                                RenameSelectedItem(newFile);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renames the file on disk, then replaces the lbFiles entry at the same index with a
        /// FileHelper for the new path, so the list keeps its order without a full reload.
        /// File.Move throws if the target still exists, which is why the overwrite path deletes the
        /// target first.
        /// </summary>
        private void RenameSelectedItem(string newFile)
        {
            FileHelper fileHelper = lbFiles.SelectedItem as FileHelper;
            if (fileHelper != null && !fileHelper.IsRemoteFile)
            {
                File.Move(fileHelper.FullName, newFile);
                FileInfo newFileInfo = new FileInfo(newFile);
                FileHelper newHelper = (FileHelper)newFileInfo;
                int index = lbFiles.SelectedIndex;
                lbFiles.Items.RemoveAt(index);
                lbFiles.Items.Insert(index, newHelper);
            }
        }

        /// <summary>
        /// Unlike RenameSelectedItem, this never overwrites: an existing target or a missing source
        /// only produces a warning. When renameDocument is set, the controller receives the old and
        /// new paths after the file has been moved.
        /// </summary>
        private void RenameAdvancedSelectedItem(string newFile, bool renameDocument)
        {
            FileHelper fileHelper = listBoxSelectedPlays.SelectedItem as FileHelper;
            if (fileHelper != null && !fileHelper.IsRemoteFile)
            {
                if (File.Exists(fileHelper.FullName))
                {
                    if (!File.Exists(newFile))
                    {
                        File.Move(fileHelper.FullName, newFile);
                        if (renameDocument)
                        {
                            playBookController.RenameFile(fileHelper.FullName, newFile);
                        }
                        FileInfo newFileInfo = new FileInfo(newFile);
                        FileHelper newHelper = (FileHelper)newFileInfo;
                        int index = listBoxSelectedPlays.SelectedIndex;
                        listBoxSelectedPlays.Items.RemoveAt(index);
                        listBoxSelectedPlays.Items.Insert(index, newHelper);
                    }
                    else
                    {
                        Core.Helpers.MessageHandler.HandleWarning("Rename", $"The file {newFile} already exists, please select another filename.");
                    }
                }
                else
                {
                    Core.Helpers.MessageHandler.HandleWarning("Rename", $"The file {fileHelper.FullName} does not exist, cannot rename!");
                }
            }
        }

        private void buttonBlank_Click(object sender, EventArgs e)
        {
            listBoxSelectedPlays.Items.Add("Blank Drawing");
            UpdatePanelUI();
        }

        private void nameAscendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.LocalFilesSortOrder = "nameAsc";
            Settings.Default.Save();
            UpdateSortUI();
            LoadFilesListBox();
        }

        private void nameDescendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.LocalFilesSortOrder = "nameDesc";
            Settings.Default.Save();
            UpdateSortUI();
            LoadFilesListBox();
        }

        private void newestToOldestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.LocalFilesSortOrder = "newToOld";
            Settings.Default.Save();
            UpdateSortUI();
            LoadFilesListBox();
        }

        private void oldestToNewestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.LocalFilesSortOrder = "oldToNew";
            Settings.Default.Save();
            UpdateSortUI();
            LoadFilesListBox();
        }

        private void viewInAdvancedFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileHelper fileHelper = listBoxSelectedPlays.SelectedItem as FileHelper;
            if (fileHelper != null && !fileHelper.IsRemoteFile)
            {
                if (File.Exists(fileHelper.FullName))
                {
                    string argument = "/select, \"" + fileHelper.FullName + "\"";
                    System.Diagnostics.Process.Start("explorer.exe", argument);
                }
            }
        }

        /// <summary>
        /// Places the dialog with its right edge at the cursor and saves the UpdateDocument choice
        /// in settings for next time. Afterwards the Standard list is reloaded, since a file in the
        /// current folder may have been renamed.
        /// </summary>
        private void renameAdvancedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileHelper fileHelper = listBoxSelectedPlays.SelectedItem as FileHelper;
            if (fileHelper != null && !fileHelper.IsRemoteFile)
            {
                using (Forms.RenameAdvanced rename = new Forms.RenameAdvanced())
                {
                    rename.ToRename = Path.GetFileNameWithoutExtension(fileHelper.Name);
                    rename.UpdateDocument = Settings.Default.UpdateDocument;
                    var cursor = Cursor.Position;
                    rename.Location = new System.Drawing.Point(cursor.X - rename.Width, cursor.Y);
                    if (rename.ShowDialog() == DialogResult.OK)
                    {
                        string newFileName = rename.ToRename + Path.GetExtension(fileHelper.Name);
                        string newFile = Path.Combine(Path.GetDirectoryName(fileHelper.FullName), newFileName);
                        Settings.Default.UpdateDocument = rename.UpdateDocument;
                        Settings.Default.Save();
                        if (newFile != fileHelper.FullName)
                        {
                            RenameAdvancedSelectedItem(newFile, rename.UpdateDocument);
                        }
                        LoadFilesListBox();
                    }
                }
            }
        }

        /// <summary>
        /// The advanced Rename item is shown only when the license allows the Elite extension, and
        /// this is checked again each time the menu opens.
        /// </summary>
        private void contextMenuStripAdvancedFiles_Opening(object sender, CancelEventArgs e)
        {
            renameAdvancedToolStripMenuItem.Visible = playBookController.LicenseManager.AllowEliteExtension;
        }

        /// <summary>
        /// Appends the controller's file names to the selected list, with blank names becoming
        /// blank entries, the same as buttonAddPlaybook_Click.
        /// </summary>
        private void documentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IEnumerable<string> filenames = playBookController.GetFileNames();
            foreach (string filename in filenames)
            {
                if (string.IsNullOrEmpty(filename))
                {
                    listBoxSelectedPlays.Items.Add("Blank Drawing");
                }
                else
                {
                    FileHelper fh = new FileHelper(filename);
                    listBoxSelectedPlays.Items.Add(fh);
                }
            }
        }

        /// <summary>
        /// Calls GetFileNames with false, the variant used by the Page menu item; blank names
        /// become blank entries.
        /// </summary>
        private void pageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IEnumerable<string> filenames = playBookController.GetFileNames(false);
            foreach (string filename in filenames)
            {
                if (string.IsNullOrEmpty(filename))
                {
                    listBoxSelectedPlays.Items.Add("Blank Drawing");
                }
                else
                {
                    FileHelper fh = new FileHelper(filename);
                    listBoxSelectedPlays.Items.Add(fh);
                }
            }
        }

        private void toolStripButtonBlank_Click(object sender, EventArgs e)
        {
            listBoxSelectedPlays.Items.Add("Blank Drawing");
            UpdatePanelUI();
        }

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            AddSelectedPlaysToSelectListBox();
            UpdatePanelUI();
        }

        private void toolStripButtonAddAll_Click(object sender, EventArgs e)
        {
            AddAllPlaysToSelectListBox();
            UpdatePanelUI();
        }

        /// <summary>
        /// Sends the same null-for-blank list as buttonUpdatePlays_Click to the controller's
        /// active-page update.
        /// </summary>
        private void toolStripMenuItemUpdatePage_Click(object sender, EventArgs e)
        {
            List<FileHelper> fileHelpers = new List<FileHelper>();
            foreach (object o in listBoxSelectedPlays.Items)
            {
                if (o is FileHelper)
                {
                    fileHelpers.Add(o as FileHelper);
                }
                else
                {
                    // Blank Drawing
                    fileHelpers.Add(null);
                }
            }
            playBookController.UpdatePlaybookActivePageWithPlays(fileHelpers);
        }

        /// <summary>
        /// Sends the null-for-blank list to the controller's whole-playbook update.
        /// </summary>
        private void toolStripMenuItemUpdateDocument_Click(object sender, EventArgs e)
        {
            List<FileHelper> fileHelpers = new List<FileHelper>();
            foreach (object o in listBoxSelectedPlays.Items)
            {
                if (o is FileHelper)
                {
                    fileHelpers.Add(o as FileHelper);
                }
                else
                {
                    // Blank Drawing
                    fileHelpers.Add(null);
                }
            }
            playBookController.UpdatePlaybookWithPlays(fileHelpers);
        }

        /// <summary>
        /// Adds the selected list to the next empty slots, the same as buttonAddPlays_Click.
        /// </summary>
        private void toolStripMenuItemAddToDocument_Click(object sender, EventArgs e)
        {
            AddPlaysToNextEmptySlot();
        }

        private void toolStripButtonRemoveSelected_Click(object sender, EventArgs e)
        {
            DeleteSelectedPlaysFromSelectListBox();
            UpdatePanelUI();
        }

        private void toolStripButtonRemoveAll_Click(object sender, EventArgs e)
        {
            DeleteAllPlaysFromSelectListBox();
            UpdatePanelUI();
        }

        private void toolStripSplitButtonPlays_ButtonClick(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Disposes the designer container, which holds the tooltip and the context menus, before
        /// the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout and event wiring. Some handler links are not obvious from the
        /// names: toolStripButtonCatapult goes to toolStripButtonLANTATRA_Click,
        /// toolStripBtnLANTATRAImport to toolStripBtnLANTATRA_Click, and btnUpdateFromClipboard to
        /// btnPasteFromClipboard_Click. The item texts of cmbDeleteType must match the strings in
        /// GetDeleteType.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainPanel));
            cmbDeleteType = new ComboBox();
            label4 = new Label();
            label3 = new Label();
            btnBlankPlay = new Button();
            btnInsertPlay = new Button();
            btnClear = new Button();
            btnUpdatePlay = new Button();
            toolTip = new ToolTip(components);
            txtSearch = new TextBox();
            listBoxSearchPlays = new ListBox();
            listBoxSelectedPlays = new ListBox();
            contextMenuStripAdvancedFiles = new ContextMenuStrip(components);
            viewInAdvancedFolderToolStripMenuItem = new ToolStripMenuItem();
            renameAdvancedToolStripMenuItem = new ToolStripMenuItem();
            buttonBottom = new Button();
            buttonDown = new Button();
            buttonTop = new Button();
            buttonUp = new Button();
            btnAddPlay = new Button();
            label5 = new Label();
            btnClearSearch = new Button();
            lbFiles = new ListBox();
            contextMenuStripFiles = new ContextMenuStrip(components);
            viewInFolderToolStripMenuItem = new ToolStripMenuItem();
            renameToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            sortToolStripMenuItem = new ToolStripMenuItem();
            nameAscendingToolStripMenuItem = new ToolStripMenuItem();
            nameDescendingToolStripMenuItem = new ToolStripMenuItem();
            newestToOldestToolStripMenuItem = new ToolStripMenuItem();
            oldestToNewestToolStripMenuItem = new ToolStripMenuItem();
            panelSearchBar = new Panel();
            label1 = new Label();
            panelFolders = new Panel();
            toolStrip1 = new ToolStrip();
            toolStripLabel1 = new ToolStripLabel();
            toolStripBtnPlays = new ToolStripButton();
            toolStripButtonCatapult = new ToolStripButton();
            toolStripButtonQwikCut = new ToolStripButton();
            toolStripButtonHudl = new ToolStripButton();
            toolStripBtmImages = new ToolStripButton();
            toolStripBtnVideos = new ToolStripButton();
            toolStripBtnLANTATRAImport = new ToolStripButton();
            toolStripButtonL2W = new ToolStripButton();
            splitContainer1 = new SplitContainer();
            tvFolders = new TreeView();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            panelStandardPlays = new Panel();
            splitContainerFilesPreview = new SplitContainer();
            pbPreview = new PictureBox();
            panelStandardButtons = new Panel();
            btnEditPlay = new Button();
            btnCopyPlay = new Button();
            btnAddFromClipboard = new Button();
            btnUpdateFromClipboard = new Button();
            tabPage2 = new TabPage();
            splitContainerAdvanced = new SplitContainer();
            panelSearchPlaysListBox = new Panel();
            panelSearchPlaysButtons = new Panel();
            toolStripAdvancedAdd = new ToolStrip();
            toolStripSplitButtonAdd = new ToolStripSplitButton();
            pageToolStripMenuItem = new ToolStripMenuItem();
            documentToolStripMenuItem = new ToolStripMenuItem();
            toolStripButtonAddAll = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            toolStripButtonAdd = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripButtonBlank = new ToolStripButton();
            panelSelectePlaysListBox = new Panel();
            panelSelectedPlaysListBox = new Panel();
            panelSelectedPlaysMoveButtons = new Panel();
            panelAdvancedButtons = new Panel();
            toolStripPlays = new ToolStrip();
            toolStripSplitButtonPlays = new ToolStripSplitButton();
            toolStripMenuItemUpdatePage = new ToolStripMenuItem();
            toolStripMenuItemUpdateDocument = new ToolStripMenuItem();
            toolStripMenuItemAddToDocument = new ToolStripMenuItem();
            toolStripButtonRemoveAll = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripButtonRemoveSelected = new ToolStripButton();
            pictureBox1 = new PictureBox();
            contextMenuStripFolders = new ContextMenuStrip(components);
            openInFolderToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStripAdvancedFiles.SuspendLayout();
            contextMenuStripFiles.SuspendLayout();
            panelSearchBar.SuspendLayout();
            panelFolders.SuspendLayout();
            toolStrip1.SuspendLayout();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            panelStandardPlays.SuspendLayout();
            ((ISupportInitialize)splitContainerFilesPreview).BeginInit();
            splitContainerFilesPreview.Panel1.SuspendLayout();
            splitContainerFilesPreview.Panel2.SuspendLayout();
            splitContainerFilesPreview.SuspendLayout();
            ((ISupportInitialize)pbPreview).BeginInit();
            panelStandardButtons.SuspendLayout();
            tabPage2.SuspendLayout();
            ((ISupportInitialize)splitContainerAdvanced).BeginInit();
            splitContainerAdvanced.Panel1.SuspendLayout();
            splitContainerAdvanced.Panel2.SuspendLayout();
            splitContainerAdvanced.SuspendLayout();
            panelSearchPlaysListBox.SuspendLayout();
            panelSearchPlaysButtons.SuspendLayout();
            toolStripAdvancedAdd.SuspendLayout();
            panelSelectePlaysListBox.SuspendLayout();
            panelSelectedPlaysListBox.SuspendLayout();
            panelSelectedPlaysMoveButtons.SuspendLayout();
            panelAdvancedButtons.SuspendLayout();
            toolStripPlays.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            contextMenuStripFolders.SuspendLayout();
            SuspendLayout();
            // 
            // cmbDeleteType
            // 
            cmbDeleteType.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmbDeleteType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDeleteType.FormattingEnabled = true;
            cmbDeleteType.Items.AddRange(new object[] { "Leave", "Slide Up Page", "Slide Up Book" });
            cmbDeleteType.Location = new System.Drawing.Point(178, 36);
            cmbDeleteType.Name = "cmbDeleteType";
            cmbDeleteType.Size = new System.Drawing.Size(80, 21);
            cmbDeleteType.TabIndex = 29;
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label4.BorderStyle = BorderStyle.Fixed3D;
            label4.Location = new System.Drawing.Point(14, 5);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(277, 2);
            label4.TabIndex = 28;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label3.BorderStyle = BorderStyle.Fixed3D;
            label3.Location = new System.Drawing.Point(11, 52);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(277, 2);
            label3.TabIndex = 27;
            // 
            // btnBlankPlay
            // 
            btnBlankPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnBlankPlay.Location = new System.Drawing.Point(92, 6);
            btnBlankPlay.Name = "btnBlankPlay";
            btnBlankPlay.Size = new System.Drawing.Size(80, 23);
            btnBlankPlay.TabIndex = 25;
            btnBlankPlay.Text = "Blank";
            btnBlankPlay.UseVisualStyleBackColor = true;
            btnBlankPlay.Click += btnBlankPlay_Click;
            // 
            // btnInsertPlay
            // 
            btnInsertPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnInsertPlay.Location = new System.Drawing.Point(6, 35);
            btnInsertPlay.Name = "btnInsertPlay";
            btnInsertPlay.Size = new System.Drawing.Size(80, 23);
            btnInsertPlay.TabIndex = 24;
            btnInsertPlay.Text = "Insert";
            btnInsertPlay.UseVisualStyleBackColor = true;
            btnInsertPlay.Click += btnInsertPlay_Click;
            // 
            // btnClear
            // 
            btnClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClear.Location = new System.Drawing.Point(92, 35);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(80, 23);
            btnClear.TabIndex = 23;
            btnClear.Text = "Clear";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += btnClear_Click;
            // 
            // btnUpdatePlay
            // 
            btnUpdatePlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnUpdatePlay.Enabled = false;
            btnUpdatePlay.Location = new System.Drawing.Point(178, 6);
            btnUpdatePlay.Name = "btnUpdatePlay";
            btnUpdatePlay.Size = new System.Drawing.Size(80, 23);
            btnUpdatePlay.TabIndex = 22;
            btnUpdatePlay.Text = "Update";
            btnUpdatePlay.UseVisualStyleBackColor = true;
            btnUpdatePlay.Click += btnUpdatePlay_Click;
            // 
            // txtSearch
            // 
            txtSearch.Anchor = AnchorStyles.Right;
            txtSearch.Location = new System.Drawing.Point(130, 3);
            txtSearch.Multiline = true;
            txtSearch.Name = "txtSearch";
            txtSearch.Size = new System.Drawing.Size(114, 20);
            txtSearch.TabIndex = 1;
            toolTip.SetToolTip(txtSearch, "Filter plays, seperate search terms by space");
            txtSearch.TextChanged += txtSearch_TextChanged;
            // 
            // listBoxSearchPlays
            // 
            listBoxSearchPlays.Dock = DockStyle.Fill;
            listBoxSearchPlays.FormattingEnabled = true;
            listBoxSearchPlays.IntegralHeight = false;
            listBoxSearchPlays.Location = new System.Drawing.Point(0, 0);
            listBoxSearchPlays.Name = "listBoxSearchPlays";
            listBoxSearchPlays.SelectionMode = SelectionMode.MultiExtended;
            listBoxSearchPlays.Size = new System.Drawing.Size(261, 97);
            listBoxSearchPlays.TabIndex = 1;
            toolTip.SetToolTip(listBoxSearchPlays, "Plays to select from");
            listBoxSearchPlays.SelectedIndexChanged += listBoxSearchPlays_SelectedIndexChanged;
            listBoxSearchPlays.DoubleClick += listBoxSearchPlays_DoubleClick;
            // 
            // listBoxSelectedPlays
            // 
            listBoxSelectedPlays.ContextMenuStrip = contextMenuStripAdvancedFiles;
            listBoxSelectedPlays.Dock = DockStyle.Fill;
            listBoxSelectedPlays.FormattingEnabled = true;
            listBoxSelectedPlays.IntegralHeight = false;
            listBoxSelectedPlays.Location = new System.Drawing.Point(0, 0);
            listBoxSelectedPlays.Name = "listBoxSelectedPlays";
            listBoxSelectedPlays.SelectionMode = SelectionMode.MultiExtended;
            listBoxSelectedPlays.Size = new System.Drawing.Size(236, 174);
            listBoxSelectedPlays.TabIndex = 1;
            toolTip.SetToolTip(listBoxSelectedPlays, "Plays to add to Document");
            listBoxSelectedPlays.SelectedIndexChanged += listBoxSelectedPlays_SelectedIndexChanged;
            listBoxSelectedPlays.DoubleClick += listBoxSelectedPlays_DoubleClick;
            // 
            // contextMenuStripAdvancedFiles
            // 
            contextMenuStripAdvancedFiles.Items.AddRange(new ToolStripItem[] { viewInAdvancedFolderToolStripMenuItem, renameAdvancedToolStripMenuItem });
            contextMenuStripAdvancedFiles.Name = "contextMenuStripFiles";
            contextMenuStripAdvancedFiles.Size = new System.Drawing.Size(149, 48);
            contextMenuStripAdvancedFiles.Opening += contextMenuStripAdvancedFiles_Opening;
            // 
            // viewInAdvancedFolderToolStripMenuItem
            // 
            viewInAdvancedFolderToolStripMenuItem.Name = "viewInAdvancedFolderToolStripMenuItem";
            viewInAdvancedFolderToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            viewInAdvancedFolderToolStripMenuItem.Text = "View in Folder";
            viewInAdvancedFolderToolStripMenuItem.Click += viewInAdvancedFolderToolStripMenuItem_Click;
            // 
            // renameAdvancedToolStripMenuItem
            // 
            renameAdvancedToolStripMenuItem.Name = "renameAdvancedToolStripMenuItem";
            renameAdvancedToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            renameAdvancedToolStripMenuItem.Text = "Rename";
            renameAdvancedToolStripMenuItem.Click += renameAdvancedToolStripMenuItem_Click;
            // 
            // buttonBottom
            // 
            buttonBottom.BackgroundImage = global::MileNor.Properties.Resources.Bottom;
            buttonBottom.BackgroundImageLayout = ImageLayout.Zoom;
            buttonBottom.Location = new System.Drawing.Point(4, 87);
            buttonBottom.Name = "buttonBottom";
            buttonBottom.Size = new System.Drawing.Size(21, 23);
            buttonBottom.TabIndex = 5;
            toolTip.SetToolTip(buttonBottom, "Move highlighted plays to the bottom");
            buttonBottom.UseVisualStyleBackColor = true;
            buttonBottom.Click += buttonBottom_Click;
            // 
            // buttonDown
            // 
            buttonDown.BackgroundImage = global::MileNor.Properties.Resources.Down;
            buttonDown.BackgroundImageLayout = ImageLayout.Zoom;
            buttonDown.Location = new System.Drawing.Point(4, 58);
            buttonDown.Name = "buttonDown";
            buttonDown.Size = new System.Drawing.Size(21, 23);
            buttonDown.TabIndex = 4;
            toolTip.SetToolTip(buttonDown, "Move highlighted plays down");
            buttonDown.UseVisualStyleBackColor = true;
            buttonDown.Click += buttonDown_Click;
            // 
            // buttonTop
            // 
            buttonTop.BackgroundImage = (System.Drawing.Image)resources.GetObject("buttonTop.BackgroundImage");
            buttonTop.BackgroundImageLayout = ImageLayout.Zoom;
            buttonTop.Location = new System.Drawing.Point(4, 0);
            buttonTop.Name = "buttonTop";
            buttonTop.Size = new System.Drawing.Size(21, 23);
            buttonTop.TabIndex = 2;
            toolTip.SetToolTip(buttonTop, "Move highlighted plays to the top");
            buttonTop.UseVisualStyleBackColor = true;
            buttonTop.Click += buttonTop_Click;
            // 
            // buttonUp
            // 
            buttonUp.BackgroundImage = global::MileNor.Properties.Resources.Up;
            buttonUp.BackgroundImageLayout = ImageLayout.Zoom;
            buttonUp.Location = new System.Drawing.Point(4, 29);
            buttonUp.Name = "buttonUp";
            buttonUp.Size = new System.Drawing.Size(21, 23);
            buttonUp.TabIndex = 3;
            toolTip.SetToolTip(buttonUp, "Move highlighted plays up");
            buttonUp.UseVisualStyleBackColor = true;
            buttonUp.Click += buttonUp_Click;
            // 
            // btnAddPlay
            // 
            btnAddPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnAddPlay.Location = new System.Drawing.Point(6, 6);
            btnAddPlay.Name = "btnAddPlay";
            btnAddPlay.Size = new System.Drawing.Size(80, 23);
            btnAddPlay.TabIndex = 21;
            btnAddPlay.Text = "Add";
            btnAddPlay.UseVisualStyleBackColor = true;
            btnAddPlay.Click += btnAddPlay_Click;
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Right;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(83, 6);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(41, 13);
            label5.TabIndex = 3;
            label5.Text = "Search";
            // 
            // btnClearSearch
            // 
            btnClearSearch.Anchor = AnchorStyles.Right;
            btnClearSearch.Location = new System.Drawing.Point(248, 1);
            btnClearSearch.Name = "btnClearSearch";
            btnClearSearch.Size = new System.Drawing.Size(24, 23);
            btnClearSearch.TabIndex = 2;
            btnClearSearch.Text = "X";
            btnClearSearch.UseVisualStyleBackColor = true;
            btnClearSearch.Click += btnClearSearch_Click;
            // 
            // lbFiles
            // 
            lbFiles.ContextMenuStrip = contextMenuStripFiles;
            lbFiles.Dock = DockStyle.Fill;
            lbFiles.FormattingEnabled = true;
            lbFiles.IntegralHeight = false;
            lbFiles.Location = new System.Drawing.Point(0, 0);
            lbFiles.Name = "lbFiles";
            lbFiles.Size = new System.Drawing.Size(261, 135);
            lbFiles.TabIndex = 0;
            lbFiles.SelectedIndexChanged += lbFiles_SelectedIndexChanged;
            lbFiles.DoubleClick += lbFiles_DoubleClick;
            // 
            // contextMenuStripFiles
            // 
            contextMenuStripFiles.Items.AddRange(new ToolStripItem[] { viewInFolderToolStripMenuItem, renameToolStripMenuItem, toolStripSeparator2, sortToolStripMenuItem });
            contextMenuStripFiles.Name = "contextMenuStripFiles";
            contextMenuStripFiles.Size = new System.Drawing.Size(149, 76);
            // 
            // viewInFolderToolStripMenuItem
            // 
            viewInFolderToolStripMenuItem.Name = "viewInFolderToolStripMenuItem";
            viewInFolderToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            viewInFolderToolStripMenuItem.Text = "View in Folder";
            viewInFolderToolStripMenuItem.Click += viewInFolderToolStripMenuItem_Click;
            // 
            // renameToolStripMenuItem
            // 
            renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            renameToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            renameToolStripMenuItem.Text = "Rename";
            renameToolStripMenuItem.Click += renameToolStripMenuItem_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(145, 6);
            // 
            // sortToolStripMenuItem
            // 
            sortToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { nameAscendingToolStripMenuItem, nameDescendingToolStripMenuItem, newestToOldestToolStripMenuItem, oldestToNewestToolStripMenuItem });
            sortToolStripMenuItem.Name = "sortToolStripMenuItem";
            sortToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            sortToolStripMenuItem.Text = "Sort By";
            // 
            // nameAscendingToolStripMenuItem
            // 
            nameAscendingToolStripMenuItem.Checked = true;
            nameAscendingToolStripMenuItem.CheckState = CheckState.Checked;
            nameAscendingToolStripMenuItem.Name = "nameAscendingToolStripMenuItem";
            nameAscendingToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            nameAscendingToolStripMenuItem.Text = "Name Ascending";
            nameAscendingToolStripMenuItem.Click += nameAscendingToolStripMenuItem_Click;
            // 
            // nameDescendingToolStripMenuItem
            // 
            nameDescendingToolStripMenuItem.Name = "nameDescendingToolStripMenuItem";
            nameDescendingToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            nameDescendingToolStripMenuItem.Text = "Name Descending";
            nameDescendingToolStripMenuItem.Click += nameDescendingToolStripMenuItem_Click;
            // 
            // newestToOldestToolStripMenuItem
            // 
            newestToOldestToolStripMenuItem.Name = "newestToOldestToolStripMenuItem";
            newestToOldestToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            newestToOldestToolStripMenuItem.Text = "Newest to Oldest";
            newestToOldestToolStripMenuItem.Click += newestToOldestToolStripMenuItem_Click;
            // 
            // oldestToNewestToolStripMenuItem
            // 
            oldestToNewestToolStripMenuItem.Name = "oldestToNewestToolStripMenuItem";
            oldestToNewestToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            oldestToNewestToolStripMenuItem.Text = "Oldest to Newest";
            oldestToNewestToolStripMenuItem.Click += oldestToNewestToolStripMenuItem_Click;
            // 
            // panelSearchBar
            // 
            panelSearchBar.Controls.Add(label5);
            panelSearchBar.Controls.Add(btnClearSearch);
            panelSearchBar.Controls.Add(txtSearch);
            panelSearchBar.Controls.Add(label1);
            panelSearchBar.Dock = DockStyle.Top;
            panelSearchBar.Location = new System.Drawing.Point(0, 0);
            panelSearchBar.Name = "panelSearchBar";
            panelSearchBar.Size = new System.Drawing.Size(277, 28);
            panelSearchBar.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(5, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(51, 13);
            label1.TabIndex = 0;
            label1.Text = "Drawings";
            // 
            // panelFolders
            // 
            panelFolders.Controls.Add(toolStrip1);
            panelFolders.Dock = DockStyle.Top;
            panelFolders.Location = new System.Drawing.Point(0, 0);
            panelFolders.Name = "panelFolders";
            panelFolders.Size = new System.Drawing.Size(277, 27);
            panelFolders.TabIndex = 5;
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripLabel1, toolStripBtnPlays, toolStripButtonCatapult, toolStripButtonQwikCut, toolStripButtonHudl, toolStripBtmImages, toolStripBtnVideos, toolStripBtnLANTATRAImport, toolStripButtonL2W });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(277, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStripSelectLibrary";
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new System.Drawing.Size(80, 22);
            toolStripLabel1.Text = "Select Library:";
            // 
            // toolStripBtnPlays
            // 
            toolStripBtnPlays.Checked = true;
            toolStripBtnPlays.CheckState = CheckState.Checked;
            toolStripBtnPlays.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripBtnPlays.Image = (System.Drawing.Image)resources.GetObject("toolStripBtnPlays.Image");
            toolStripBtnPlays.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripBtnPlays.Name = "toolStripBtnPlays";
            toolStripBtnPlays.Size = new System.Drawing.Size(47, 22);
            toolStripBtnPlays.Text = "Master";
            toolStripBtnPlays.ToolTipText = "Master Play Library";
            toolStripBtnPlays.Click += toolStripBtnPlays_Click;
            // 
            // toolStripButtonCatapult
            // 
            toolStripButtonCatapult.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonCatapult.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonCatapult.Image");
            toolStripButtonCatapult.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonCatapult.Name = "toolStripButtonCatapult";
            toolStripButtonCatapult.Size = new System.Drawing.Size(56, 22);
            toolStripButtonCatapult.Text = "Catapult";
            toolStripButtonCatapult.ToolTipText = "Catapult Play Library";
            toolStripButtonCatapult.Click += toolStripButtonLANTATRA_Click;
            // 
            // toolStripButtonQwikCut
            // 
            toolStripButtonQwikCut.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonQwikCut.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonQwikCut.Image");
            toolStripButtonQwikCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonQwikCut.Name = "toolStripButtonQwikCut";
            toolStripButtonQwikCut.Size = new System.Drawing.Size(57, 22);
            toolStripButtonQwikCut.Text = "QwikCut";
            toolStripButtonQwikCut.Click += toolStripButtonQwikCut_Click;
            // 
            // toolStripButtonHudl
            // 
            toolStripButtonHudl.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonHudl.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonHudl.Image");
            toolStripButtonHudl.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonHudl.Name = "toolStripButtonHudl";
            toolStripButtonHudl.Size = new System.Drawing.Size(37, 19);
            toolStripButtonHudl.Text = "Hudl";
            toolStripButtonHudl.ToolTipText = "Hudl Play Library";
            toolStripButtonHudl.Click += toolStripButtonHudl_Click;
            // 
            // toolStripBtmImages
            // 
            toolStripBtmImages.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripBtmImages.Image = (System.Drawing.Image)resources.GetObject("toolStripBtmImages.Image");
            toolStripBtmImages.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripBtmImages.Name = "toolStripBtmImages";
            toolStripBtmImages.Size = new System.Drawing.Size(49, 19);
            toolStripBtmImages.Text = "Images";
            toolStripBtmImages.ToolTipText = "Images Library";
            toolStripBtmImages.Click += toolStripBtmImages_Click;
            // 
            // toolStripBtnVideos
            // 
            toolStripBtnVideos.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripBtnVideos.Image = (System.Drawing.Image)resources.GetObject("toolStripBtnVideos.Image");
            toolStripBtnVideos.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripBtnVideos.Name = "toolStripBtnVideos";
            toolStripBtnVideos.Size = new System.Drawing.Size(46, 19);
            toolStripBtnVideos.Text = "Videos";
            toolStripBtnVideos.ToolTipText = "Videos Library";
            toolStripBtnVideos.Click += toolStripBtnVideos_Click;
            // 
            // toolStripBtnLANTATRAImport
            // 
            toolStripBtnLANTATRAImport.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripBtnLANTATRAImport.Image = (System.Drawing.Image)resources.GetObject("toolStripBtnLANTATRAImport.Image");
            toolStripBtnLANTATRAImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripBtnLANTATRAImport.Name = "toolStripBtnLANTATRAImport";
            toolStripBtnLANTATRAImport.Size = new System.Drawing.Size(47, 19);
            toolStripBtnLANTATRAImport.Text = "Import";
            toolStripBtnLANTATRAImport.ToolTipText = "Imported LANTATRA Files";
            toolStripBtnLANTATRAImport.Click += toolStripBtnLANTATRA_Click;
            // 
            // toolStripButtonL2W
            // 
            toolStripButtonL2W.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonL2W.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonL2W.Image");
            toolStripButtonL2W.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonL2W.Name = "toolStripButtonL2W";
            toolStripButtonL2W.Size = new System.Drawing.Size(34, 19);
            toolStripButtonL2W.Text = "L2W";
            toolStripButtonL2W.ToolTipText = "Learn To Win Library";
            toolStripButtonL2W.Click += toolStripButtonL2W_Click;
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer1.BackColor = System.Drawing.SystemColors.ControlLight;
            splitContainer1.Location = new System.Drawing.Point(11, 60);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            splitContainer1.Panel1.Controls.Add(tvFolders);
            splitContainer1.Panel1.Controls.Add(panelFolders);
            splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            splitContainer1.Panel2.Controls.Add(tabControl1);
            splitContainer1.Panel2.Controls.Add(panelSearchBar);
            splitContainer1.Size = new System.Drawing.Size(277, 507);
            splitContainer1.SplitterDistance = 118;
            splitContainer1.TabIndex = 20;
            // 
            // tvFolders
            // 
            tvFolders.Dock = DockStyle.Fill;
            tvFolders.HideSelection = false;
            tvFolders.Location = new System.Drawing.Point(0, 27);
            tvFolders.Name = "tvFolders";
            tvFolders.Size = new System.Drawing.Size(277, 91);
            tvFolders.TabIndex = 4;
            tvFolders.BeforeExpand += tvFolders_BeforeExpand;
            tvFolders.AfterSelect += tvFolders_AfterSelect;
            tvFolders.MouseClick += tvFolders_MouseClick;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(0, 28);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(277, 357);
            tabControl1.TabIndex = 30;
            // 
            // tabPage1
            // 
            tabPage1.BackColor = System.Drawing.SystemColors.Control;
            tabPage1.BorderStyle = BorderStyle.FixedSingle;
            tabPage1.Controls.Add(panelStandardPlays);
            tabPage1.Controls.Add(panelStandardButtons);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new System.Drawing.Size(269, 331);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Standard";
            // 
            // panelStandardPlays
            // 
            panelStandardPlays.Controls.Add(splitContainerFilesPreview);
            panelStandardPlays.Dock = DockStyle.Fill;
            panelStandardPlays.Location = new System.Drawing.Point(3, 3);
            panelStandardPlays.Name = "panelStandardPlays";
            panelStandardPlays.Size = new System.Drawing.Size(261, 201);
            panelStandardPlays.TabIndex = 31;
            // 
            // splitContainerFilesPreview
            // 
            splitContainerFilesPreview.Dock = DockStyle.Fill;
            splitContainerFilesPreview.Location = new System.Drawing.Point(0, 0);
            splitContainerFilesPreview.Name = "splitContainerFilesPreview";
            splitContainerFilesPreview.Orientation = Orientation.Horizontal;
            splitContainerFilesPreview.Panel1.Controls.Add(lbFiles);
            splitContainerFilesPreview.Panel2.Controls.Add(pbPreview);
            splitContainerFilesPreview.Size = new System.Drawing.Size(261, 201);
            splitContainerFilesPreview.SplitterDistance = 135;
            splitContainerFilesPreview.TabIndex = 2;
            // 
            // pbPreview
            // 
            pbPreview.BackColor = System.Drawing.SystemColors.Window;
            pbPreview.BorderStyle = BorderStyle.FixedSingle;
            pbPreview.Dock = DockStyle.Fill;
            pbPreview.Location = new System.Drawing.Point(0, 0);
            pbPreview.Name = "pbPreview";
            pbPreview.Size = new System.Drawing.Size(261, 62);
            pbPreview.SizeMode = PictureBoxSizeMode.Zoom;
            pbPreview.TabIndex = 1;
            pbPreview.TabStop = false;
            // 
            // panelStandardButtons
            // 
            panelStandardButtons.Controls.Add(btnEditPlay);
            panelStandardButtons.Controls.Add(btnCopyPlay);
            panelStandardButtons.Controls.Add(btnAddFromClipboard);
            panelStandardButtons.Controls.Add(btnUpdateFromClipboard);
            panelStandardButtons.Controls.Add(btnBlankPlay);
            panelStandardButtons.Controls.Add(btnInsertPlay);
            panelStandardButtons.Controls.Add(cmbDeleteType);
            panelStandardButtons.Controls.Add(btnUpdatePlay);
            panelStandardButtons.Controls.Add(btnAddPlay);
            panelStandardButtons.Controls.Add(btnClear);
            panelStandardButtons.Dock = DockStyle.Bottom;
            panelStandardButtons.Location = new System.Drawing.Point(3, 204);
            panelStandardButtons.Name = "panelStandardButtons";
            panelStandardButtons.Size = new System.Drawing.Size(261, 122);
            panelStandardButtons.TabIndex = 30;
            // 
            // btnEditPlay
            // 
            btnEditPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnEditPlay.Location = new System.Drawing.Point(92, 64);
            btnEditPlay.Name = "btnEditPlay";
            btnEditPlay.Size = new System.Drawing.Size(80, 23);
            btnEditPlay.TabIndex = 32;
            btnEditPlay.Text = "Edit Play";
            btnEditPlay.UseVisualStyleBackColor = true;
            btnEditPlay.Click += btnEditPlay_Click;
            // 
            // btnCopyPlay
            // 
            btnCopyPlay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCopyPlay.Location = new System.Drawing.Point(178, 64);
            btnCopyPlay.Name = "btnCopyPlay";
            btnCopyPlay.Size = new System.Drawing.Size(80, 23);
            btnCopyPlay.TabIndex = 31;
            btnCopyPlay.Text = "Save As";
            btnCopyPlay.UseVisualStyleBackColor = true;
            btnCopyPlay.Click += btnCopyPlay_Click;
            // 
            // btnAddFromClipboard
            // 
            btnAddFromClipboard.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnAddFromClipboard.Location = new System.Drawing.Point(6, 93);
            btnAddFromClipboard.Name = "btnAddFromClipboard";
            btnAddFromClipboard.Size = new System.Drawing.Size(117, 23);
            btnAddFromClipboard.TabIndex = 30;
            btnAddFromClipboard.Text = "Add from Clipboard";
            btnAddFromClipboard.UseVisualStyleBackColor = true;
            btnAddFromClipboard.Click += btnAddFromClipboard_Click;
            // 
            // btnUpdateFromClipboard
            // 
            btnUpdateFromClipboard.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnUpdateFromClipboard.Location = new System.Drawing.Point(132, 93);
            btnUpdateFromClipboard.Name = "btnUpdateFromClipboard";
            btnUpdateFromClipboard.Size = new System.Drawing.Size(129, 23);
            btnUpdateFromClipboard.TabIndex = 29;
            btnUpdateFromClipboard.Text = "Update from Clipboard";
            btnUpdateFromClipboard.UseVisualStyleBackColor = true;
            btnUpdateFromClipboard.Click += btnPasteFromClipboard_Click;
            // 
            // tabPage2
            // 
            tabPage2.BackColor = System.Drawing.SystemColors.Control;
            tabPage2.BorderStyle = BorderStyle.FixedSingle;
            tabPage2.Controls.Add(splitContainerAdvanced);
            tabPage2.Controls.Add(panelAdvancedButtons);
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new System.Drawing.Size(269, 331);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Advanced";
            // 
            // splitContainerAdvanced
            // 
            splitContainerAdvanced.BackColor = System.Drawing.SystemColors.ControlLight;
            splitContainerAdvanced.Dock = DockStyle.Fill;
            splitContainerAdvanced.Location = new System.Drawing.Point(3, 3);
            splitContainerAdvanced.Name = "splitContainerAdvanced";
            splitContainerAdvanced.Orientation = Orientation.Horizontal;
            splitContainerAdvanced.Panel1.BackColor = System.Drawing.SystemColors.Control;
            splitContainerAdvanced.Panel1.Controls.Add(panelSearchPlaysListBox);
            splitContainerAdvanced.Panel2.BackColor = System.Drawing.SystemColors.Control;
            splitContainerAdvanced.Panel2.Controls.Add(panelSelectePlaysListBox);
            splitContainerAdvanced.Size = new System.Drawing.Size(261, 299);
            splitContainerAdvanced.SplitterDistance = 121;
            splitContainerAdvanced.TabIndex = 1;
            // 
            // panelSearchPlaysListBox
            // 
            panelSearchPlaysListBox.Controls.Add(listBoxSearchPlays);
            panelSearchPlaysListBox.Controls.Add(panelSearchPlaysButtons);
            panelSearchPlaysListBox.Dock = DockStyle.Fill;
            panelSearchPlaysListBox.Location = new System.Drawing.Point(0, 0);
            panelSearchPlaysListBox.Name = "panelSearchPlaysListBox";
            panelSearchPlaysListBox.Size = new System.Drawing.Size(261, 121);
            panelSearchPlaysListBox.TabIndex = 2;
            // 
            // panelSearchPlaysButtons
            // 
            panelSearchPlaysButtons.Controls.Add(toolStripAdvancedAdd);
            panelSearchPlaysButtons.Dock = DockStyle.Bottom;
            panelSearchPlaysButtons.Location = new System.Drawing.Point(0, 97);
            panelSearchPlaysButtons.Name = "panelSearchPlaysButtons";
            panelSearchPlaysButtons.Size = new System.Drawing.Size(261, 24);
            panelSearchPlaysButtons.TabIndex = 0;
            // 
            // toolStripAdvancedAdd
            // 
            toolStripAdvancedAdd.GripStyle = ToolStripGripStyle.Hidden;
            toolStripAdvancedAdd.Items.AddRange(new ToolStripItem[] { toolStripSplitButtonAdd, toolStripButtonAddAll, toolStripSeparator3, toolStripButtonAdd, toolStripSeparator1, toolStripButtonBlank });
            toolStripAdvancedAdd.Location = new System.Drawing.Point(0, 0);
            toolStripAdvancedAdd.Name = "toolStripAdvancedAdd";
            toolStripAdvancedAdd.Size = new System.Drawing.Size(261, 25);
            toolStripAdvancedAdd.TabIndex = 0;
            toolStripAdvancedAdd.Text = "Advanced Add";
            // 
            // toolStripSplitButtonAdd
            // 
            toolStripSplitButtonAdd.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripSplitButtonAdd.DropDownItems.AddRange(new ToolStripItem[] { pageToolStripMenuItem, documentToolStripMenuItem });
            toolStripSplitButtonAdd.Image = (System.Drawing.Image)resources.GetObject("toolStripSplitButtonAdd.Image");
            toolStripSplitButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripSplitButtonAdd.Name = "toolStripSplitButtonAdd";
            toolStripSplitButtonAdd.Size = new System.Drawing.Size(57, 22);
            toolStripSplitButtonAdd.Text = "Add ...";
            // 
            // pageToolStripMenuItem
            // 
            pageToolStripMenuItem.Name = "pageToolStripMenuItem";
            pageToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            pageToolStripMenuItem.Text = "Page";
            pageToolStripMenuItem.Click += pageToolStripMenuItem_Click;
            // 
            // documentToolStripMenuItem
            // 
            documentToolStripMenuItem.Name = "documentToolStripMenuItem";
            documentToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            documentToolStripMenuItem.Text = "Document";
            documentToolStripMenuItem.Click += documentToolStripMenuItem_Click;
            // 
            // toolStripButtonAddAll
            // 
            toolStripButtonAddAll.Alignment = ToolStripItemAlignment.Right;
            toolStripButtonAddAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonAddAll.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonAddAll.Image");
            toolStripButtonAddAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonAddAll.Name = "toolStripButtonAddAll";
            toolStripButtonAddAll.Size = new System.Drawing.Size(50, 22);
            toolStripButtonAddAll.Text = "Add All";
            toolStripButtonAddAll.Click += toolStripButtonAddAll_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Alignment = ToolStripItemAlignment.Right;
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonAdd
            // 
            toolStripButtonAdd.Alignment = ToolStripItemAlignment.Right;
            toolStripButtonAdd.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonAdd.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonAdd.Image");
            toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonAdd.Name = "toolStripButtonAdd";
            toolStripButtonAdd.Size = new System.Drawing.Size(33, 22);
            toolStripButtonAdd.Text = "Add";
            toolStripButtonAdd.Click += toolStripButtonAdd_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Alignment = ToolStripItemAlignment.Right;
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonBlank
            // 
            toolStripButtonBlank.Alignment = ToolStripItemAlignment.Right;
            toolStripButtonBlank.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonBlank.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonBlank.Image");
            toolStripButtonBlank.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonBlank.Name = "toolStripButtonBlank";
            toolStripButtonBlank.Size = new System.Drawing.Size(40, 22);
            toolStripButtonBlank.Text = "Blank";
            toolStripButtonBlank.Click += toolStripButtonBlank_Click;
            // 
            // panelSelectePlaysListBox
            // 
            panelSelectePlaysListBox.Controls.Add(panelSelectedPlaysListBox);
            panelSelectePlaysListBox.Dock = DockStyle.Fill;
            panelSelectePlaysListBox.Location = new System.Drawing.Point(0, 0);
            panelSelectePlaysListBox.Name = "panelSelectePlaysListBox";
            panelSelectePlaysListBox.Size = new System.Drawing.Size(261, 174);
            panelSelectePlaysListBox.TabIndex = 2;
            // 
            // panelSelectedPlaysListBox
            // 
            panelSelectedPlaysListBox.Controls.Add(listBoxSelectedPlays);
            panelSelectedPlaysListBox.Controls.Add(panelSelectedPlaysMoveButtons);
            panelSelectedPlaysListBox.Dock = DockStyle.Fill;
            panelSelectedPlaysListBox.Location = new System.Drawing.Point(0, 0);
            panelSelectedPlaysListBox.Name = "panelSelectedPlaysListBox";
            panelSelectedPlaysListBox.Size = new System.Drawing.Size(261, 174);
            panelSelectedPlaysListBox.TabIndex = 9;
            // 
            // panelSelectedPlaysMoveButtons
            // 
            panelSelectedPlaysMoveButtons.Controls.Add(buttonBottom);
            panelSelectedPlaysMoveButtons.Controls.Add(buttonDown);
            panelSelectedPlaysMoveButtons.Controls.Add(buttonTop);
            panelSelectedPlaysMoveButtons.Controls.Add(buttonUp);
            panelSelectedPlaysMoveButtons.Dock = DockStyle.Right;
            panelSelectedPlaysMoveButtons.Location = new System.Drawing.Point(236, 0);
            panelSelectedPlaysMoveButtons.Name = "panelSelectedPlaysMoveButtons";
            panelSelectedPlaysMoveButtons.Size = new System.Drawing.Size(25, 174);
            panelSelectedPlaysMoveButtons.TabIndex = 8;
            // 
            // panelAdvancedButtons
            // 
            panelAdvancedButtons.Controls.Add(toolStripPlays);
            panelAdvancedButtons.Dock = DockStyle.Bottom;
            panelAdvancedButtons.Location = new System.Drawing.Point(3, 302);
            panelAdvancedButtons.Name = "panelAdvancedButtons";
            panelAdvancedButtons.Size = new System.Drawing.Size(261, 24);
            panelAdvancedButtons.TabIndex = 0;
            // 
            // toolStripPlays
            // 
            toolStripPlays.GripStyle = ToolStripGripStyle.Hidden;
            toolStripPlays.Items.AddRange(new ToolStripItem[] { toolStripSplitButtonPlays, toolStripButtonRemoveAll, toolStripSeparator4, toolStripButtonRemoveSelected });
            toolStripPlays.Location = new System.Drawing.Point(0, 0);
            toolStripPlays.Name = "toolStripPlays";
            toolStripPlays.Size = new System.Drawing.Size(261, 25);
            toolStripPlays.TabIndex = 0;
            toolStripPlays.Text = "toolStrip2";
            // 
            // toolStripSplitButtonPlays
            // 
            toolStripSplitButtonPlays.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripSplitButtonPlays.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItemUpdatePage, toolStripMenuItemUpdateDocument, toolStripMenuItemAddToDocument });
            toolStripSplitButtonPlays.Image = (System.Drawing.Image)resources.GetObject("toolStripSplitButtonPlays.Image");
            toolStripSplitButtonPlays.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripSplitButtonPlays.Name = "toolStripSplitButtonPlays";
            toolStripSplitButtonPlays.Size = new System.Drawing.Size(62, 22);
            toolStripSplitButtonPlays.Text = "Plays ...";
            toolStripSplitButtonPlays.ToolTipText = "Select how plays are to be added to the document.";
            toolStripSplitButtonPlays.ButtonClick += toolStripSplitButtonPlays_ButtonClick;
            // 
            // toolStripMenuItemUpdatePage
            // 
            toolStripMenuItemUpdatePage.Name = "toolStripMenuItemUpdatePage";
            toolStripMenuItemUpdatePage.Size = new System.Drawing.Size(171, 22);
            toolStripMenuItemUpdatePage.Text = "Update Page";
            toolStripMenuItemUpdatePage.Click += toolStripMenuItemUpdatePage_Click;
            // 
            // toolStripMenuItemUpdateDocument
            // 
            toolStripMenuItemUpdateDocument.Name = "toolStripMenuItemUpdateDocument";
            toolStripMenuItemUpdateDocument.Size = new System.Drawing.Size(171, 22);
            toolStripMenuItemUpdateDocument.Text = "Update Document";
            toolStripMenuItemUpdateDocument.Click += toolStripMenuItemUpdateDocument_Click;
            // 
            // toolStripMenuItemAddToDocument
            // 
            toolStripMenuItemAddToDocument.Name = "toolStripMenuItemAddToDocument";
            toolStripMenuItemAddToDocument.Size = new System.Drawing.Size(171, 22);
            toolStripMenuItemAddToDocument.Text = "Add to Document";
            toolStripMenuItemAddToDocument.Click += toolStripMenuItemAddToDocument_Click;
            // 
            // toolStripButtonRemoveAll
            // 
            toolStripButtonRemoveAll.Alignment = ToolStripItemAlignment.Right;
            toolStripButtonRemoveAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonRemoveAll.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonRemoveAll.Image");
            toolStripButtonRemoveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonRemoveAll.Name = "toolStripButtonRemoveAll";
            toolStripButtonRemoveAll.Size = new System.Drawing.Size(71, 22);
            toolStripButtonRemoveAll.Text = "Remove All";
            toolStripButtonRemoveAll.Click += toolStripButtonRemoveAll_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Alignment = ToolStripItemAlignment.Right;
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonRemoveSelected
            // 
            toolStripButtonRemoveSelected.Alignment = ToolStripItemAlignment.Right;
            toolStripButtonRemoveSelected.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButtonRemoveSelected.Image = (System.Drawing.Image)resources.GetObject("toolStripButtonRemoveSelected.Image");
            toolStripButtonRemoveSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonRemoveSelected.Name = "toolStripButtonRemoveSelected";
            toolStripButtonRemoveSelected.Size = new System.Drawing.Size(101, 22);
            toolStripButtonRemoveSelected.Text = "Remove Selected";
            toolStripButtonRemoveSelected.Click += toolStripButtonRemoveSelected_Click;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pictureBox1.Image = global::MileNor.Properties.Resources.QualeRo_DrawLogo_BLACK;
            pictureBox1.Location = new System.Drawing.Point(11, 6);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(277, 48);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 26;
            pictureBox1.TabStop = false;
            // 
            // contextMenuStripFolders
            // 
            contextMenuStripFolders.Items.AddRange(new ToolStripItem[] { openInFolderToolStripMenuItem });
            contextMenuStripFolders.Name = "contextMenuStripFolders";
            contextMenuStripFolders.Size = new System.Drawing.Size(153, 26);
            contextMenuStripFolders.ItemClicked += contextMenuStripFolders_ItemClicked;
            // 
            // openInFolderToolStripMenuItem
            // 
            openInFolderToolStripMenuItem.Name = "openInFolderToolStripMenuItem";
            openInFolderToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            openInFolderToolStripMenuItem.Text = "Open in Folder";
            // 
            // MainPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            ClientSize = new System.Drawing.Size(303, 579);
            ControlBox = false;
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(pictureBox1);
            Controls.Add(splitContainer1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Location = new System.Drawing.Point(0, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(303, 480);
            Name = "MainPanel";
            ShowIcon = false;
            Text = "MileNor 4";
            contextMenuStripAdvancedFiles.ResumeLayout(false);
            contextMenuStripFiles.ResumeLayout(false);
            panelSearchBar.ResumeLayout(false);
            panelSearchBar.PerformLayout();
            panelFolders.ResumeLayout(false);
            panelFolders.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            panelStandardPlays.ResumeLayout(false);
            splitContainerFilesPreview.Panel1.ResumeLayout(false);
            splitContainerFilesPreview.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerFilesPreview).EndInit();
            splitContainerFilesPreview.ResumeLayout(false);
            ((ISupportInitialize)pbPreview).EndInit();
            panelStandardButtons.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            splitContainerAdvanced.Panel1.ResumeLayout(false);
            splitContainerAdvanced.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerAdvanced).EndInit();
            splitContainerAdvanced.ResumeLayout(false);
            panelSearchPlaysListBox.ResumeLayout(false);
            panelSearchPlaysButtons.ResumeLayout(false);
            panelSearchPlaysButtons.PerformLayout();
            toolStripAdvancedAdd.ResumeLayout(false);
            toolStripAdvancedAdd.PerformLayout();
            panelSelectePlaysListBox.ResumeLayout(false);
            panelSelectedPlaysListBox.ResumeLayout(false);
            panelSelectedPlaysMoveButtons.ResumeLayout(false);
            panelAdvancedButtons.ResumeLayout(false);
            panelAdvancedButtons.PerformLayout();
            toolStripPlays.ResumeLayout(false);
            toolStripPlays.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            contextMenuStripFolders.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Owns the components created with it, namely the tooltip and the context menus, so that
        /// Dispose can release them together.
        /// </summary>
        private IContainer components = null;
        private ComboBox cmbDeleteType;
        private Label label4;
        private Label label3;
        private Button btnBlankPlay;
        private Button btnInsertPlay;
        private Button btnClear;
        private Button btnUpdatePlay;
        private ToolTip toolTip;
        private PictureBox pictureBox1;
        private Button btnAddPlay;
        private Label label5;
        private Button btnClearSearch;
        private TextBox txtSearch;
        private ListBox lbFiles;
        private Panel panelSearchBar;
        private Label label1;
        private Panel panelFolders;
        private SplitContainer splitContainer1;
        private TreeView tvFolders;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Panel panelStandardButtons;
        private TabPage tabPage2;
        private Panel panelStandardPlays;
        private Panel panelAdvancedButtons;
        private SplitContainer splitContainerAdvanced;
        private Panel panelSearchPlaysButtons;
        private ListBox listBoxSearchPlays;
        private ListBox listBoxSelectedPlays;
        private Button buttonBottom;
        private Button buttonDown;
        private Button buttonUp;
        private Button buttonTop;
        private Panel panelSearchPlaysListBox;
        private Panel panelSelectePlaysListBox;
        private Panel panelSelectedPlaysMoveButtons;
        private Panel panelSelectedPlaysListBox;
        private ToolStrip toolStrip1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripBtnPlays;
        private ToolStripButton toolStripBtmImages;
        private ToolStripButton toolStripBtnVideos;
        private ToolStripButton toolStripBtnLANTATRAImport;
        private ToolStripButton toolStripButtonL2W;
        private Button btnUpdateFromClipboard;
        private Button btnAddFromClipboard;
        private ToolStripButton toolStripButtonCatapult;
        private ToolStripButton toolStripButtonHudl;
        private Button btnEditPlay;
        private Button btnCopyPlay;
        private ToolStripButton toolStripButtonQwikCut;
        private ContextMenuStrip contextMenuStripFolders;
        private ToolStripMenuItem openInFolderToolStripMenuItem;
        private ContextMenuStrip contextMenuStripFiles;
        private ToolStripMenuItem viewInFolderToolStripMenuItem;
        private ToolStripMenuItem renameToolStripMenuItem;
        private PictureBox pbPreview;
        private SplitContainer splitContainerFilesPreview;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem sortToolStripMenuItem;
        private ToolStripMenuItem nameAscendingToolStripMenuItem;
        private ToolStripMenuItem nameDescendingToolStripMenuItem;
        private ToolStripMenuItem newestToOldestToolStripMenuItem;
        private ToolStripMenuItem oldestToNewestToolStripMenuItem;
        private ContextMenuStrip contextMenuStripAdvancedFiles;
        private ToolStripMenuItem viewInAdvancedFolderToolStripMenuItem;
        private ToolStripMenuItem renameAdvancedToolStripMenuItem;
        private ToolStrip toolStripAdvancedAdd;
        private ToolStripSplitButton toolStripSplitButtonAdd;
        private ToolStripMenuItem documentToolStripMenuItem;
        private ToolStripMenuItem pageToolStripMenuItem;
        private ToolStripButton toolStripButtonAddAll;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonBlank;
        private ToolStrip toolStripPlays;
        private ToolStripSplitButton toolStripSplitButtonPlays;
        private ToolStripMenuItem toolStripMenuItemUpdateDocument;
        private ToolStripMenuItem toolStripMenuItemAddToDocument;
        private ToolStripButton toolStripButtonRemoveAll;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButtonRemoveSelected;
        private ToolStripMenuItem toolStripMenuItemUpdatePage;
    }
}
