/*
 * Tracks the task-pane frames attached to each Visio drawing window, keyed by window ID. It
 * switches them between a main view, a template view, a per-window shapes panel and three
 * extension panels (Catapult, Hudl, QwikCut). Frames are registered through the two OpenHostObj
 * overloads and torn down by CloseHostObj. The visibility setters push their flag to every
 * registered frame and call Showing or Hiding on frames that implement IPanel. The main and
 * template views exclude each other. Setting TemplateVisible, or setting MainVisible to false,
 * hides every extension panel. New main, template and extension frames copy the current flags, so
 * windows opened later match what is already shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using Syncfusion.Licensing;

namespace MileNor.Visio.Controllers
{
    public class VisioPanelMenuController : IPanelMenuController
    {
        /// <summary>
        /// Per window ID, Item1 is the main frame and Item2 the template frame. The tuple or either
        /// item may be null and is then skipped when toggling.
        /// </summary>
        private readonly Dictionary<int, Tuple<VisioPanelFrame, VisioPanelFrame>> panelFrames
            = new Dictionary<int, Tuple<VisioPanelFrame, VisioPanelFrame>>();
        /// <summary>
        /// Shapes frames per window. They are switched one window at a time by ID, never by the
        /// view properties.
        /// </summary>
        private readonly Dictionary<int, VisioPanelFrame> shapesPanelFrames
            = new Dictionary<int, VisioPanelFrame>();
        /// <summary>
        /// One dictionary per extension, keyed by window ID. Entries may hold null frames, which
        /// the setters and CloseHostObj skip.
        /// </summary>
        private readonly Dictionary<int, VisioPanelFrame> cataputPanelFrames
            = new Dictionary<int, VisioPanelFrame>();
        private readonly Dictionary<int, VisioPanelFrame> hudlPanelFrames
            = new Dictionary<int, VisioPanelFrame>();
        private readonly Dictionary<int, VisioPanelFrame> qwikCutPanelFrames
            = new Dictionary<int, VisioPanelFrame>();
        
        /// <summary>
        /// Ribbon tabs that go with the main and template views. Either may be null, and every use
        /// checks for that.
        /// </summary>
        private readonly ADXRibbonTab mainMenu;
        private readonly ADXRibbonTab templateMenu;

        /// <summary>
        /// Last requested state of each view. New frames copy these when they are registered. The
        /// getters return them without asking the frames.
        /// </summary>
        private bool mainVisible = false;
        private bool templateVisible = false;
        /// <summary>
        /// Holds the result of the latest shapes toggle or show call, for whichever window that
        /// call targeted.
        /// </summary>
        private bool playEditorVisible = false;
        private bool catapultVisible = false;
        private bool hudlVisible = false;
        private bool qwikCutVisible = false;

        public VisioPanelMenuController(ADXRibbonTab mainMenu, ADXRibbonTab templateMenu)
        {
            // Licences for Syncfusion, Aspose.Slides and Aspose.Diagram are registered each time a
            // controller is built. The two Aspose licences are loaded from the files named here.
            SyncfusionLicenseProvider.RegisterLicense(
                "YOUR-SYNCFUSION-LICENSE-KEY");

            var aspose1 = new Aspose.Slides.License();
            aspose1.SetLicense("Aspose.Slides.NET.lic");

            var aspose3 = new Aspose.Diagram.License();
            aspose3.SetLicense("Aspose.Diagram.NET.lic");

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
                // The template flag and ribbon tab are cleared whatever value is set, so after
                // this setter runs the template view is off.
                mainVisible = value;
                templateVisible = false;
                if (templateMenu != null)
                {
                    templateMenu.Visible = false;
                }
                // Each window's main frame takes the new value and its template frame is always
                // hidden. Showing or Hiding goes only to main frames that implement IPanel.
                foreach (var panelGroup in panelFrames)
                {
                    if (panelGroup.Value != null)
                    {
                        if (panelGroup.Value.Item1 != null)
                        {
                            panelGroup.Value.Item1.Visible = value;
                            var panel = panelGroup.Value.Item1 as IPanel;
                            if (panel != null)
                            {
                                if (mainVisible)
                                    panel.Showing();
                                else
                                    panel.Hiding();
                            }
                        }
                        if (panelGroup.Value.Item2 != null)
                        {
                            panelGroup.Value.Item2.Visible = false;
                        }
                    }
                }
                // Extension panels are hidden through their own setters, so their flags and IPanel
                // callbacks stay in step. This happens only when main is turned off; turning main
                // on leaves them as they were.
                if (!mainVisible)
                {
                    (this as IPanelMenuController).CatapultVisible = false;
                    (this as IPanelMenuController).HudlVisible = false;
                    (this as IPanelMenuController).QwikCutVisible = false;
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
                // Works like MainVisible, with one difference: the extension panels are hidden on
                // every set. So setting this to false leaves the main, template and extension
                // views all off.
                templateVisible = value;
                mainVisible = false;
                if (mainMenu != null)
                {
                    mainMenu.Visible = false;
                }
                (this as IPanelMenuController).CatapultVisible = false;
                (this as IPanelMenuController).HudlVisible = false;
                (this as IPanelMenuController).QwikCutVisible = false;                
                foreach (var panelGroup in panelFrames)
                {
                    if (panelGroup.Value != null)
                    {
                        if (panelGroup.Value.Item1 != null)
                        {
                            panelGroup.Value.Item1.Visible = false;
                        }
                        if(panelGroup.Value.Item2 != null)
                        {
                            panelGroup.Value.Item2.Visible = value;
                            var panel = panelGroup.Value.Item2 as IPanel;
                            if (panel != null)
                            {
                                // Template panels get Showing or Hiding from the new template
                                // value.
                                if (templateVisible)
                                    panel.Showing();
                                else
                                    panel.Hiding();
                            }
                        }
                    }
                }
                if (templateMenu != null)
                {
                    templateMenu.Visible = templateVisible;
                }
            }
        }

        /// <summary>
        /// Read-only. Only ToggleShapesDrawings and ShowShapesDrawings change the value behind it.
        /// </summary>
        bool IPanelMenuController.PlayEditorVisible
        {
            get
            {
                return playEditorVisible;
            }
        }

        /// <summary>
        /// Flips the shapes frame of one window and returns its new state. An unknown window ID
        /// changes no frame and returns false, and it still sets playEditorVisible to false.
        /// </summary>
        bool IPanelMenuController.ToggleShapesDrawings(int windowId)
        {
            bool visible = false;
            if (shapesPanelFrames.ContainsKey(windowId))
            {
                // Visible is read back after it is set, so the result is what the frame reports
                // rather than the value assigned.
                shapesPanelFrames[windowId].Visible = !shapesPanelFrames[windowId].Visible;
                visible = shapesPanelFrames[windowId].Visible;
                var panel = shapesPanelFrames[windowId] as IPanel;
                if (panel != null)
                {
                    if (visible)
                        panel.Showing();
                    else
                        panel.Hiding();
                }
            }
            playEditorVisible = visible;
            return visible;
        }

        /// <summary>
        /// Returns true only when this call turned a hidden frame visible. A frame that is already
        /// visible, or an unknown window ID, returns false and sets playEditorVisible to false; the
        /// frame itself is left as it was.
        /// </summary>
        bool IPanelMenuController.ShowShapesDrawings(int windowId)
        {
            bool visible = false;
            if (shapesPanelFrames.ContainsKey(windowId))
            {
                if (!shapesPanelFrames[windowId].Visible)
                {
                    shapesPanelFrames[windowId].Visible = true;
                    visible = shapesPanelFrames[windowId].Visible;
                    var panel = shapesPanelFrames[windowId] as IPanel;
                    if (panel != null)
                    {
                        if (visible)
                            panel.Showing();
                        else
                            panel.Hiding();
                    }
                }
            }
            playEditorVisible = visible;
            return visible;
        }

        /// <summary>
        /// Applies the flag to the Catapult frames of all windows at once. Frames registered later
        /// take the flag in OpenHostObj.
        /// </summary>
        bool IPanelMenuController.CatapultVisible
        {
            get
            {
                return catapultVisible;
            }
            set
            {
                catapultVisible = value;
                foreach (var panelGroup in cataputPanelFrames)
                {
                    if (panelGroup.Value != null)
                    {
                        panelGroup.Value.Visible = value;
                        var panel = panelGroup.Value as IPanel;
                        if (panel != null)
                        {
                            if (catapultVisible)
                                panel.Showing();
                            else
                                panel.Hiding();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CatapultVisible, applied to the Hudl frames.
        /// </summary>
        bool IPanelMenuController.HudlVisible
        {
            get
            {
                return hudlVisible;
            }
            set
            {
                hudlVisible = value;
                foreach (var panelGroup in hudlPanelFrames)
                {
                    if (panelGroup.Value != null)
                    {
                        panelGroup.Value.Visible = value;
                        var panel = panelGroup.Value as IPanel;
                        if (panel != null)
                        {
                            if (hudlVisible)
                                panel.Showing();
                            else
                                panel.Hiding();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CatapultVisible, applied to the QwikCut frames.
        /// </summary>
        bool IPanelMenuController.QwikCutVisible
        {
            get
            {
                return qwikCutVisible;
            }
            set
            {
                qwikCutVisible = value;
                foreach (var panelGroup in qwikCutPanelFrames)
                {
                    if (panelGroup.Value != null)
                    {
                        panelGroup.Value.Visible = value;
                        var panel = panelGroup.Value as IPanel;
                        if (panel != null)
                        {
                            if (qwikCutVisible)
                                panel.Showing();
                            else
                                panel.Hiding();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// panelType 2, 3 and 4 select the Catapult, Hudl and QwikCut frames. It returns null for
        /// any other value, a hidden extension, an empty dictionary, or a frame that is not an
        /// IPanel. Only the first entry the dictionary enumerates is read, so with several windows
        /// open the node comes from that one frame and not necessarily from the active window.
        /// </summary>
        TreeNode IPanelMenuController.GetSelectedNode(int panelType) {
            switch (panelType) {
                case 2:
                     if(catapultVisible && cataputPanelFrames.Count > 0) {
                        var panel = cataputPanelFrames.First().Value as IPanel;
                        if(panel != null) {
                            return panel.SelectedNode;
                        }
                    }
                    break;
                case 3:
                    if(hudlVisible && hudlPanelFrames.Count > 0) {
                        var panel = hudlPanelFrames.First().Value as IPanel;
                        if(panel != null) {
                            return panel.SelectedNode;
                        }
                    }
                    break;
                case 4:
                    if(qwikCutVisible && qwikCutPanelFrames.Count > 0) {
                        var panel = qwikCutPanelFrames.First().Value as IPanel;
                        if(panel != null) {
                            return panel.SelectedNode;
                        }
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Does nothing when no tab was supplied.
        /// </summary>
        void IPanelMenuController.ActivateMainMenu()
        {
            if (mainMenu != null)
            {
                mainMenu.Activate();
            }
        }

        void IPanelMenuController.ActivateTemplateMenu()
        {
            if (templateMenu != null)
            {
                templateMenu.Activate();
            }
        }

        /// <summary>
        /// Destroys and forgets every frame registered for the closing window. Objects that are not
        /// Visio Window instances are ignored.
        /// </summary>
        void IPanelMenuController.CloseHostObj(object hostObj)
        {
            var window = hostObj as Window;
            if (window != null)
            {
                if (panelFrames.ContainsKey(window.ID))
                {
                    if (panelFrames[window.ID].Item1 != null)
                    {
                        panelFrames[window.ID].Item1.DestroyWindow();
                    }
                    if (panelFrames[window.ID].Item2 != null)
                    {
                        panelFrames[window.ID].Item2.DestroyWindow();
                    }
                    // The main, template, shapes and extension entries are removed, so a window
                    // reopened with the same ID registers its panels again.
                    panelFrames.Remove(window.ID);
                }
                if (shapesPanelFrames.ContainsKey(window.ID))
                {
                    shapesPanelFrames[window.ID].DestroyWindow();
                    shapesPanelFrames.Remove(window.ID);
                }
                if (cataputPanelFrames.ContainsKey(window.ID))
                {
                    if (cataputPanelFrames[window.ID] != null)
                    {
                        cataputPanelFrames[window.ID].DestroyWindow();
                    }                    
                }
                // Dictionary.Remove on a missing key just returns false, so this call also runs
                // when nothing is registered for the window.
                cataputPanelFrames.Remove(window.ID);
                if (hudlPanelFrames.ContainsKey(window.ID))
                {
                    if (hudlPanelFrames[window.ID] != null)
                    {
                        hudlPanelFrames[window.ID].DestroyWindow();
                    }
                    hudlPanelFrames.Remove(window.ID);
                }
                if (qwikCutPanelFrames.ContainsKey(window.ID))
                {
                    if (qwikCutPanelFrames[window.ID] != null)
                    {
                        qwikCutPanelFrames[window.ID].DestroyWindow();
                    }
                    qwikCutPanelFrames.Remove(window.ID);
                }
            }
        }

        /// <summary>
        /// Registers the main, template and shapes frames, but only for a visible window whose Type
        /// is 1; any other window is ignored. Dictionary.Add throws ArgumentException if the same
        /// window ID is registered again before CloseHostObj removes it. All three frames must be
        /// non-null because their Visible is set here.
        /// </summary>
        void IPanelMenuController.OpenHostObj(object hostObj, VisioPanelFrame mainPanelFrame, VisioPanelFrame templatePanelFrame, VisioPanelFrame shapesPanelFrame)
        {
            var window = hostObj as Window;
            if (window != null)
            {
                if (window.Type == 1 && window.Visible)
                {
                    panelFrames.Add(window.ID, new Tuple<VisioPanelFrame, VisioPanelFrame>(mainPanelFrame, templatePanelFrame));
                    // New frames copy the current view flags, but only Visible is set: Showing or
                    // Hiding waits for the next setter. The shapes frame always starts hidden and
                    // is shown only by the shapes toggle or show call.
                    mainPanelFrame.Visible = mainVisible;
                    templatePanelFrame.Visible = templateVisible;
                    shapesPanelFrame.Visible = false;
                    shapesPanelFrames.Add(window.ID, shapesPanelFrame);
                }
            }
        }

        /// <summary>
        /// Registers one extension frame for a visible window with Type 1, starting at that
        /// extension's current flag. Extension types other than the three handled here are ignored.
        /// A second frame of the same type for the same window ID throws from Dictionary.Add.
        /// </summary>
        void IPanelMenuController.OpenHostObj(object hostObj, ExtensionTypes extensionType, VisioPanelFrame panelFrame)
        {
            var window = hostObj as Window;
            if (window != null)
            {
                if (window.Type == 1 && window.Visible)
                {
                    switch (extensionType)
                    {
                        case ExtensionTypes.Catapult:
                            cataputPanelFrames.Add(window.ID, panelFrame);
                            // Showing or Hiding is not called at registration; a frame first gets
                            // it when that extension's setter next runs.
                            panelFrame.Visible = catapultVisible;
                            break;
                        case ExtensionTypes.Hudl:
                            hudlPanelFrames.Add(window.ID, panelFrame);
                            panelFrame.Visible = hudlVisible;
                            break;
                        case ExtensionTypes.QwikCut:
                            qwikCutPanelFrames.Add(window.ID, panelFrame);
                            panelFrame.Visible = qwikCutVisible;
                            break;
                    }
                }
            }
        }
    }
}
