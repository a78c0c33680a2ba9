namespace MileNor.Core.Enums
{
    /// <summary>
    /// The add-in's PowerPoint task panes, by their place in the task-pane manager's Items as the
    /// add-in module adds them: the template panel, the main panel, the Catapult, Hudl and QwikCut
    /// panels, and the shapes panel.
    /// </summary>
    public enum TaskPane
    {
        AllShapes,
        EditPlay,
        CatapultImport,
        HudlImport,
        QwikCutImport,
        ShapesDrawings
    }
}
