using System.Windows.Forms;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Shows and hides the add-in's panels (main, template, shapes and drawings, Catapult, Hudl,
    /// QwikCut) in every open window of the host, and registers the panels of a window when it
    /// opens and frees them when it closes.
    /// </summary>
    public interface IPanelMenuController
    {
        bool MainVisible { get; set; }
        bool TemplateVisible { get; set; }
        bool PlayEditorVisible { get; }
        bool CatapultVisible { get; set; }
        bool HudlVisible { get; set; }
        bool QwikCutVisible { get; set; }

        bool ToggleShapesDrawings(int windowId);
        bool ShowShapesDrawings(int windowId);
        TreeNode GetSelectedNode(int panelType);
        void ActivateMainMenu();
        void ActivateTemplateMenu();
        void CloseHostObj(object hostObj);
        void OpenHostObj(object hostObj, VisioPanelFrame mainPanelFrame, VisioPanelFrame templatePanelFrame, VisioPanelFrame shapesPanelFrame);
        void OpenHostObj(object hostObj, ExtensionTypes extensionType, VisioPanelFrame panelFrame);
    }
}
