/*
 * Handles the play selector page's toolbar and menu clicks. Pasting from the clipboard saves the
 * clipboard image to a temporary .png, wraps that file in a library item, passes the item to the
 * controller to add or update, and then deletes the file. Other handlers switch the page's
 * multi-view control to a view named by a string key, resolve integration controllers from
 * ServiceRegistry, refresh the focused folder, or open dialogs. The release-notes handler runs an
 * async version check behind a wait panel and hides the panel on every exit path.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraWaitForm;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Playbook.Core.Enums;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Clipboard = MileNor.Core.Helpers.Clipboard;

namespace MileNor.Playbook.Pages
{
    public partial class PlaySelectorPage : MultiViewPage
    {
        /// <summary>Captures the clipboard image (if any) to a temp .png and creates an <see cref="ILibraryItem"/>.</summary>
        /// <returns>True when a clipboard image was captured; false when no image was available.</returns>
        private bool TryGetImageFromClipboard(out ILibraryItem item)
        {
            // The out parameter has to be assigned on every path, so callers get null whenever
            // false is returned.
            item = null;
            if (Clipboard.HasImage())
            {
                try
                {
                    // The finally block restores the default cursor whether saving the image
                    // succeeds or throws.
                    Cursor = Cursors.WaitCursor;

                    // The bitmap is disposed once it has been saved, so the item refers only to
                    // the file on disk and not to the in-memory image.
                    using (Image image = Clipboard.GetImage())
                    {
                        string tempFilePath = FileHelper.GetRandomFilePathForExtension(".png");
                        image.Save(tempFilePath, ImageFormat.Png);

                        // The returned item points at the temporary file, and the caller is
                        // responsible for deleting that file after use.
                        item = LibraryFactory.CreateItem(tempFilePath, null);
                        return true;
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            else
            {
                // This path returns false, so callers skip both the controller call and the file
                // deletion.
                ServiceRegistry.AlertService.ShowWarning("No image found in clipboard.", "Paste from Clipboard");
                return false;
            }
        }

        private void barButtonItemClipboard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (TryGetImageFromClipboard(out ILibraryItem item))
            {
                try
                {
                    // The temporary file is deleted in the finally block even if AddItem throws.
                    // Anything that reads the file must therefore do so before AddItem returns.
                    _controller.AddItem(item);
                }
                finally
                {
                    FileHelper.SafeDeleteFile(item.FilePath);
                }
            }
        }

        private void barButtonItemClipboardUpdate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (TryGetImageFromClipboard(out ILibraryItem item))
            {
                try
                {
                    // This uses the same add-then-delete pattern as the paste handler above, but
                    // replaces an existing item instead of adding one.
                    _controller.UpdateItem(item);
                }
                finally
                {
                    FileHelper.SafeDeleteFile(item.FilePath);
                }
            }
        }

        private void barButtonItemDownloadBackgrounds_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The view is chosen by its string key. The LANTATRA and cutup-definition install
            // handlers below use the same mechanism with their own keys.
            _multiViewControl.SetActiveView("DownloadPage");
        }

        private void barButtonItemInstallLANTATRAImportConfigurations_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _multiViewControl.SetActiveView("LANTATRAConfigurationInstall");
        }

        private void barButtonItemNewVersionAvailable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ServiceRegistry.InstallService.InstallNewVersion();
        }

        private void barButtonItemLicenseExpiringSoon_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ServiceRegistry.MessageService.HandleWarning(ServiceRegistry.LicensingService.LicenseMessage, "License Expiring Soon", false);
        }

        private void barButtonItemRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The refresh acts only when the focused node's Tag is a library folder. If nothing is
            // focused or the Tag holds something else, the click does nothing.
            TreeListNode folderNode = tlFolders.FocusedNode;

            if (folderNode?.Tag is ILibraryFolder selectedFolder)
            {
                folderNode.Nodes.Clear();
                // After the old children are cleared, setting HasChildren keeps the node
                // expandable, and the placeholder shows a loading state while the child folders
                // are filled in asynchronously.
                folderNode.HasChildren = true;
                AddLoadingPlaceholder(folderNode);
                PopulateChildFoldersAsync(folderNode, selectedFolder);
                LoadItemsAsync(null);
            }
        }

        private void barButtonItemPackages_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // If no controller is registered, TryGet fails and the click does nothing without any
            // message. The cutup handlers below show a warning in the same situation.
            if (ServiceRegistry.TryGet(out IPlaybookController controller))
            {
                controller.PlaybookToPlayerPackage("Catapult", null);
            }
        }

        private void barButtonItemAddToAdvance_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet(out IPlaybookController controller))
            {
                // Every item in AllItems is handed to the controller, not just the selected ones.
                controller.AddItemsForAdvance(AllItems);
            }
        }

        private void barButtonItemPlayLibrarySettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            LibrarySettingsForm.ManageLibrarySettings();
        }

        private void barButtonItemIntegrationCatapultCutupGenerator_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet(out ICutupGeneratorUIController controller))
            {
                // The three cutup-generator handlers are identical except for the ExtensionTypes
                // value they pass to Show.
                controller.Show(ExtensionTypes.Catapult);
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("Cutup Generator UI Controller is not available.");
                return;
            }
        }

        private void barButtonItemIntegrationQwikCutCutupGenerator_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet(out ICutupGeneratorUIController controller))
            {
                controller.Show(ExtensionTypes.QwikCut);
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("Cutup Generator UI Controller is not available.");
                return;
            }
        }

        private void barButtonItemIntegrationHudlCutupGenerator_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ServiceRegistry.TryGet(out ICutupGeneratorUIController controller))
            {
                controller.Show(ExtensionTypes.Hudl);
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("Cutup Generator UI Controller is not available.");
                return;
            }
        }
        private void barButtonItemInstallCutupDefinitions_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _multiViewControl.SetActiveView("CutupGeneratorInstall");
        }

        // Opens the Playbook Diagnostics dialog (modal).
        private void barButtonItemPlaybookDiagnostics_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The page's own controller field is preferred, with a registry lookup as the
            // fallback. A warning is shown only when both are null.
            IPlaybookController controller = _controller ?? ServiceRegistry.Get<IPlaybookController>();
            if (controller == null)
            {
                ServiceRegistry.MessageService.HandleWarning("Playbook controller is not available.");
                return;
            }

            try
            {
                // Passing this to ShowDialog makes the page the dialog's owner. The using block
                // disposes the form once the modal dialog closes.
                using (PlaybookDiagnosticsForm diagnostics = new PlaybookDiagnosticsForm(controller))
                {
                    diagnostics.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // Failures while constructing or showing the dialog are reported through the
                // message service instead of escaping the event handler.
                ServiceRegistry.MessageService.HandleException("Failed to open Playbook Diagnostics.", ex);
            }
        }

        /// <summary>
        /// The handler is async void because it is an event handler. Any failure in the version
        /// check is caught below, so no exception escapes it.
        /// </summary>
        private async void barButtonItemReleaseNotes_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bool newerVersionAvailable;

            try
            {
                // The wait panel stays visible through the await. The catch block, the disposed
                // check and the show function each hide it, so it never stays on screen.
                ServiceRegistry.WaitingService.ShowPanelWait("Getting release notes...");
                newerVersionAvailable = await ServiceRegistry.InstallService.NewVersionAvailable(ServiceRegistry.AddInEnvironment.AppVersion);
            }
            catch (Exception ex)
            {
                ServiceRegistry.WaitingService.Hide();
                ServiceRegistry.MessageService.HandleException("An error occurred while getting the release notes.", ex);
                return;
            }

            // The page may have been disposed while the version check was awaited. In that case
            // only the wait panel is hidden and nothing else on the page is touched.
            if (IsDisposed)
            {
                ServiceRegistry.WaitingService.Hide();
                return;
            }

            // This local function captures the result of the version check and hides the wait
            // panel before the release notes appear, so the panel does not stay behind them.
            void show()
            {
                ServiceRegistry.WaitingService.Hide();
                try
                {
                    ServiceRegistry.InstallService.ShowReleaseNotes(newerVersionAvailable);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while showing the release notes.", ex);
                }
            }

            // If the continuation resumed off the UI thread, the call is marshalled back with
            // BeginInvoke. Otherwise it runs directly.
            if (InvokeRequired)
                BeginInvoke((Action)show);
            else
                show();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only when disposing is true, meaning a call to
            // Dispose() rather than finalization. The base Dispose always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


    }


}
