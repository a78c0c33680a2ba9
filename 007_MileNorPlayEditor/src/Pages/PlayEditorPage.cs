/*
 * Hosts the play editor pane's three tabs inside a MultiViewPage and passes the page's show,
 * reload and key calls to the right tab. The two LibraryPage instances differ only by LibraryType
 * and LibraryName, while the walkthrough tab has its own page type. For that reason each dispatch
 * tests for the walkthrough tab first and otherwise uses SelectedLibraryPage. Tab changes and
 * Showing both end in ShowSelected, so whichever page becomes current is told it is showing.
 * Reload refreshes all three pages, whichever tab is selected.
 */
using System.Windows.Forms;
using DevExpress.XtraTab;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.PlayEditor.Controllers;
using MileNor.PlayEditor.Interfaces;

namespace MileNor.PlayEditor.Pages
{
    /// <summary>
    /// The play editor pane's main view: the Shapes and Drawings libraries and the Walkthroughs,
    /// one tab each. The pane's key presses pick a tab (Shapes, Drawings, Walkthroughs), move the
    /// focus between a tab's libraries and items, and step through the walkthrough libraries.
    /// </summary>
    public class PlayEditorPage : MultiViewPage
    {
        private readonly XtraTabControl _tabs;
        private readonly XtraTabPage _shapesTab;
        private readonly XtraTabPage _drawingsTab;
        private readonly XtraTabPage _walkthroughsTab;
        private readonly LibraryPage _shapesPage;
        private readonly LibraryPage _drawingsPage;
        private readonly WalkthroughPage _walkthroughPage;

        public PlayEditorPage(MultiViewControl multiViewControl)
        {
            _shapesPage = new LibraryPage { LibraryType = "ShapeLibrary", LibraryName = "Shape", Dock = DockStyle.Fill };
            _drawingsPage = new LibraryPage { LibraryType = "DrawingLibrary", LibraryName = "Drawing", Dock = DockStyle.Fill };
            _walkthroughPage = new WalkthroughPage { Dock = DockStyle.Fill };
            _drawingsPage.HandDrawSelected += (s, e) =>
            {
                // Hand Draw reads the Play Data pane's rows: the pane opens beside it (under the Accel extension).
                var ui = ServiceRegistry.Get<IPlayEditorUIController>();
                // Toggling only when the pane is hidden keeps a Play Data pane that is already
                // open from being closed by the toggle.
                if (!ui.PlayDataVisible)
                    ui.TogglePlayDataPane();
                ServiceRegistry.Get<IPlayDataController>().HandDraw(e.Item);
            };

            _shapesTab = new XtraTabPage { Text = "Shapes" };
            _shapesTab.Controls.Add(_shapesPage);
            _drawingsTab = new XtraTabPage { Text = "Drawings" };
            _drawingsTab.Controls.Add(_drawingsPage);
            _walkthroughsTab = new XtraTabPage { Text = "Walkthroughs" };
            _walkthroughsTab.Controls.Add(_walkthroughPage);

            _tabs = new XtraTabControl { Dock = DockStyle.Fill };
            _tabs.TabPages.AddRange(new[] { _shapesTab, _drawingsTab, _walkthroughsTab });
            // This event fires both when the user clicks a tab and when HandleKeyDown sets
            // SelectedTabPage, so the newly shown page is notified either way.
            _tabs.SelectedPageChanged += (s, e) => ShowSelected();
            Controls.Add(_tabs);
        }

        public override void Showing()
        {
            ShowSelected();
        }

        /// <summary>
        /// Reloads every tab's library folders, as after the libraries were installed or changed.
        /// </summary>
        public override void Reload()
        {
            _shapesPage.LoadLibraryFolders();
            _drawingsPage.LoadLibraryFolders();
            _walkthroughPage.LoadLibraryFolders();
        }

        /// <summary>
        /// Returns true when the key was handled. The next and previous library keys are consumed
        /// only on the Walkthroughs tab. On Shapes or Drawings they return false, as does any key
        /// not listed, which leaves the key to the caller.
        /// </summary>
        public override bool HandleKeyDown(int keyDown)
        {
            switch (keyDown)
            {
                case VirtualKeys.Shapes:
                    _tabs.SelectedTabPage = _shapesTab;
                    return true;
                case VirtualKeys.Drawings:
                    _tabs.SelectedTabPage = _drawingsTab;
                    return true;
                case VirtualKeys.Walkthroughs:
                    _tabs.SelectedTabPage = _walkthroughsTab;
                    return true;
                case VirtualKeys.Libraries:
                    if (_tabs.SelectedTabPage == _walkthroughsTab) _walkthroughPage.FocusLibraries();
                    else SelectedLibraryPage.FocusLibraries();
                    return true;
                case VirtualKeys.Items:
                    if (_tabs.SelectedTabPage == _walkthroughsTab) _walkthroughPage.FocusItems();
                    else SelectedLibraryPage.FocusItems();
                    return true;
                case VirtualKeys.NextLibrary:
                    // On the Shapes or Drawings tab this key is not used, and returning false lets
                    // it reach other handlers.
                    if (_tabs.SelectedTabPage != _walkthroughsTab) return false;
                    _walkthroughPage.LoadNextLibrary();
                    return true;
                case VirtualKeys.PrevLibrary:
                    if (_tabs.SelectedTabPage != _walkthroughsTab) return false;
                    _walkthroughPage.LoadPreviousLibrary();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Every tab other than Drawings maps to the shapes page, Walkthroughs included, which is
        /// why each caller checks for the walkthrough tab before using this.
        /// </summary>
        private LibraryPage SelectedLibraryPage => _tabs.SelectedTabPage == _drawingsTab ? _drawingsPage : _shapesPage;

        private void ShowSelected()
        {
            // Only the page under the selected tab gets Showing, and the pages on the other tabs
            // are left as they are.
            if (_tabs.SelectedTabPage == _walkthroughsTab) _walkthroughPage.Showing();
            else SelectedLibraryPage.Showing();
        }
    }
}
