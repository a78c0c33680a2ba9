/*
 * Keeps PowerPoint task panes and ribbon tabs in step with each other. The main mode (EditPlay
 * panes and the main tab) and the template mode (AllShapes panes and the template tab) are
 * mutually exclusive: setting either one first hides the other. Every change to a pane's Visible
 * property is paired with a call to the pane's Showing or Hiding method, when the pane implements
 * IPanel, so panels can react. The ShapesDrawings pane exists per document window and is found by
 * matching the window's HWND. The three import panes are switched off whenever the main mode is
 * switched off.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.Core.Helpers;
using MileNor.Core.Enums;
using System.Windows.Forms;
using AddinExpress.PP;
using AddinExpress.Extensions;
using Syncfusion.Licensing;
using Aspose.Slides;
using AddinExpress.MSO;

namespace MileNor.PowerPoint.Controllers
{
    /// <summary>
    /// All interface members are implemented explicitly, so they are reachable only through an
    /// IPanelMenuController reference, which is why the setters below cast this before calling
    /// other members.
    /// </summary>
    public class PowerPointPanelMenuController : IPanelMenuController
    {
        /// <summary>
        /// Panes are found by casting a TaskPane enum value to an index into Items, and each entry
        /// can hold one pane instance for each open window.
        /// </summary>
        private readonly ADXPowerPointTaskPanesManager taskPanesManager;
        private readonly ADXRibbonTab mainMenu;
        private readonly ADXRibbonTab templateMenu;

        /// <summary>
        /// These cached flags are what the getters return. They record the last value set and are
        /// never re-read from the panes themselves.
        /// </summary>
        private bool mainVisible = false;
        private bool templateVisible = false;
        /// <summary>
        /// Only ToggleShapesDrawings writes this flag, so PlayEditorVisible reports the
        /// ShapesDrawings result from the most recent toggle.
        /// </summary>
        private bool playEditorVisible = false;
        private bool catapultVisible = false;
        private bool hudlVisible = false;
        private bool qwikCutVisible = false;

        /// <summary>
        /// Registers the Syncfusion and Aspose.Slides licenses before storing the pane manager and
        /// tabs. The Aspose license is loaded by file name, so that file must be found at run time.
        /// </summary>
        public PowerPointPanelMenuController(ADXPowerPointTaskPanesManager taskPanesManager, ADXRibbonTab mainMenu, ADXRibbonTab templateMenu)
        {
            SyncfusionLicenseProvider.RegisterLicense("<SYNCFUSION_LICENSE_KEY>");
            License license = new License();
            license.SetLicense("Aspose.Slides.NET.lic");

            this.taskPanesManager = taskPanesManager;
            this.mainMenu = mainMenu;
            this.templateMenu = templateMenu;
        }

        bool IPanelMenuController.MainVisible 
        {
            get
            {
                return mainVisible;
            }
            set
            {
                // Every template pane instance, across all windows, is hidden first, because the
                // two modes cannot both be shown.
                foreach (ADXPowerPointTaskPane tp in taskPanesManager.Items[(int)TaskPane.AllShapes].TaskPaneInstances)
                {
                    tp.Visible = false;

                    if (tp is IPanel)
                    {
                        IPanel p = tp as IPanel;
                        p.Hiding();
                    }
                }

                if (templateMenu != null)
                {
                    templateMenu.Visible = false;
                }

                // templateVisible is cleared even when value is false, so after any MainVisible
                // set the template mode never reports as visible.
                mainVisible = value;
                templateVisible = false;
                // EditPlay panes follow the new value. For example, setting true with two windows
                // open shows both instances and calls Showing on each.
                foreach (ADXPowerPointTaskPane tp in taskPanesManager.Items[(int)TaskPane.EditPlay].TaskPaneInstances)
                {
                    tp.Visible = mainVisible;

                    if (tp is IPanel)
                    {
                        IPanel p = tp as IPanel;
                        if (mainVisible)
                            p.Showing();
                        else
                            p.Hiding();
                    }
                }

                // Going through the import setters keeps their flags and Hiding calls consistent.
                // Turning the main mode on leaves the import panes as they were.
                if (!mainVisible)
                {
                    ((IPanelMenuController)this).CatapultVisible = false;
                    ((IPanelMenuController)this).HudlVisible = false;
                    ((IPanelMenuController)this).QwikCutVisible = false;
                }

                if (mainMenu != null)
                {
                    mainMenu.Visible = mainVisible;
                }
            }
        }

        bool IPanelMenuController.TemplateVisible 
        {
            get
            {
                return templateVisible;
            }
            set
            {
                // Unlike MainVisible, this setter closes the import panes unconditionally, even
                // when value is false.
                foreach (ADXPowerPointTaskPane tp in taskPanesManager.Items[(int)TaskPane.EditPlay].TaskPaneInstances)
                {
                    tp.Visible = false;

                    if (tp is IPanel)
                    {
                        IPanel p = tp as IPanel;
                        p.Hiding();
                    }
                }

                ((IPanelMenuController)this).CatapultVisible = false;
                ((IPanelMenuController)this).HudlVisible = false;
                ((IPanelMenuController)this).QwikCutVisible = false;

                // Both ribbon tabs are used here without a null check, so this setter needs
                // mainMenu and templateMenu to have been supplied.
                mainMenu.Visible = false;
                mainVisible = false;
                templateVisible = value;
                foreach (ADXPowerPointTaskPane tp in taskPanesManager.Items[(int)TaskPane.AllShapes].TaskPaneInstances)
                {
                    tp.Visible = value;

                    if (tp is IPanel)
                    {
                        IPanel p = tp as IPanel;
                        if (templateVisible)
                            p.Showing();
                        else
                            p.Hiding();
                    }
                }

                templateMenu.Visible = templateVisible;
            }
        }

        bool IPanelMenuController.PlayEditorVisible 
        {
            get
            {
                return playEditorVisible;
            }
        }

        /// <summary>
        /// Flips the ShapesDrawings pane whose DocumentWindow HWND equals windowId. If several
        /// panes match, the last one in the loop wins. A negative id or no match returns false and
        /// touches no pane.
        /// </summary>
        bool IPanelMenuController.ToggleShapesDrawings(int windowId)
        {
            bool result = false;

            if (windowId >= 0)
            {
                IEnumerable<ADXPowerPointTaskPane> shapesDrawingsTaskPanes = taskPanesManager.Items[(int)TaskPane.ShapesDrawings].TaskPaneInstances.Cast<ADXPowerPointTaskPane>();
                ADXPowerPointTaskPane shapesDrawingsTaskPane = null;
                foreach (ADXPowerPointTaskPane tp in shapesDrawingsTaskPanes)
                {
                    if (tp.WindowObj is DocumentWindow wnd)
                    {
                        if (wnd.HWND == windowId)
                        {
                            shapesDrawingsTaskPane = tp;
                        }
                    }
                }

                if (shapesDrawingsTaskPane != null)
                {
                    // result is read back from the pane after the flip, and that value decides
                    // whether Showing or Hiding is called.
                    shapesDrawingsTaskPane.Visible = !shapesDrawingsTaskPane.Visible;
                    result = shapesDrawingsTaskPane.Visible;
                    
                    if (shapesDrawingsTaskPane is IPanel)
                    {
                        IPanel p = shapesDrawingsTaskPane as IPanel;
                        if (result == true) 
                        {
                            p.Showing();
                        } 
                        else 
                        {
                            p.Hiding();
                        }
                    }
                }
            }

            // This flag is overwritten on every call, and it becomes false in the negative-id and
            // no-match cases.
            playEditorVisible = result;

            return result;
        }

        /// <summary>
        /// Uses the same window lookup as ToggleShapesDrawings but never hides the pane. It returns
        /// true only when this call made the pane visible, so an already visible pane gives false.
        /// playEditorVisible is not updated here.
        /// </summary>
        bool IPanelMenuController.ShowShapesDrawings(int windowId)
        {
            bool result = false;

            if (windowId >= 0)
            {
                IEnumerable<ADXPowerPointTaskPane> shapesDrawingsTaskPanes = taskPanesManager.Items[(int)TaskPane.ShapesDrawings].TaskPaneInstances.Cast<ADXPowerPointTaskPane>();
                ADXPowerPointTaskPane shapesDrawingsTaskPane = null;
                foreach (ADXPowerPointTaskPane tp in shapesDrawingsTaskPanes)
                {
                    if (tp.WindowObj is DocumentWindow wnd)
                    {
                        if (wnd.HWND == windowId)
                        {
                            shapesDrawingsTaskPane = tp;
                        }
                    }
                }

                if (shapesDrawingsTaskPane != null)
                {
                    if (shapesDrawingsTaskPane.Visible == false)
                    {
                        // The chained assignment sets result to true only on this path, the one
                        // that actually shows the pane.
                        shapesDrawingsTaskPane.Visible = result = true;

                        if (shapesDrawingsTaskPane is IPanel)
                        {
                            IPanel p = shapesDrawingsTaskPane as IPanel;
                            p.Showing();
                        }
                    }
                }
            }

            return result;
        }

        bool IPanelMenuController.CatapultVisible
        {
            get
            {
                return catapultVisible;
            }
            set
            {
                // The flag is stored before the loop, so a Showing or Hiding handler that reads
                // CatapultVisible already sees the new value.
                catapultVisible = value;
 
                foreach (ADXPowerPointTaskPane tp in taskPanesManager.Items[(int)TaskPane.CatapultImport].TaskPaneInstances)
                {
                    tp.Visible = catapultVisible;

                    if (tp is IPanel)
                    {
                        IPanel p = tp as IPanel;
                        if (catapultVisible)
                            p.Showing();
                        else
                            p.Hiding();
                    }
                }
            }
        }

        bool IPanelMenuController.HudlVisible
        {
            get
            {
                return hudlVisible;
            }
            set
            {
                hudlVisible = value;
                // Follows the same pattern as CatapultVisible, applied to the HudlImport panes.
                // Nothing here hides the other import panes.
                foreach (ADXPowerPointTaskPane tp in taskPanesManager.Items[(int)TaskPane.HudlImport].TaskPaneInstances)
                {
                    tp.Visible = hudlVisible;

                    if (tp is IPanel)
                    {
                        IPanel p = tp as IPanel;
                        if (hudlVisible)
                            p.Showing();
                        else
                            p.Hiding();
                    }
                }
            }
        }

        bool IPanelMenuController.QwikCutVisible
        {
            get
            {
                return qwikCutVisible;
            }
            set
            {
                qwikCutVisible = value;
                // Follows the same pattern for the QwikCutImport panes and is likewise independent
                // of the other import panes.
                foreach (ADXPowerPointTaskPane tp in taskPanesManager.Items[(int)TaskPane.QwikCutImport].TaskPaneInstances)
                {
                    tp.Visible = qwikCutVisible;

                    if (tp is IPanel)
                    {
                        IPanel p = tp as IPanel;
                        if (qwikCutVisible)
                            p.Showing();
                        else
                            p.Hiding();
                    }
                }
            }
        }

        /// <summary>
        /// panelType is a raw index into Items. Only the first instance is checked, and null is
        /// returned when there are no instances, when the first is hidden, or when it is not an
        /// IPanel.
        /// </summary>
        TreeNode IPanelMenuController.GetSelectedNode(int panelType)
        {
            ADXPowerPointTaskPane tp;
            IPanel p;

            if (taskPanesManager.Items[panelType].TaskPaneInstances.Count > 0)
            {
                tp = taskPanesManager.Items[panelType].TaskPaneInstances[0];
                if (tp.Visible && ((p = tp as IPanel) != null))
                {
                    return p.SelectedNode;
                }
            }

            return null;
        }
        
        void IPanelMenuController.ActivateMainMenu()
        {
            // Switches the ribbon to the main tab. This does not change that tab's Visible state.
            mainMenu.Activate();
        }

        void IPanelMenuController.ActivateTemplateMenu()
        {
            // Switches the ribbon to the template tab, which needs templateMenu to be non-null.
            templateMenu.Activate();
        }

        void IPanelMenuController.CloseHostObj(object hostObj)
        {
            //no need for this port
        }

        /// <summary>
        /// Both OpenHostObj overloads take Visio panel frames and have empty bodies here, so
        /// callers get no pane setup from them.
        /// </summary>
        void IPanelMenuController.OpenHostObj(object hostObj, VisioPanelFrame mainPanelFrame, VisioPanelFrame templatePanelFrame, VisioPanelFrame shapesPanelFrame)
        {
        }

        void IPanelMenuController.OpenHostObj(object hostObj, ExtensionTypes extensionType, VisioPanelFrame panelFrame)
        {
        }
    }
}
