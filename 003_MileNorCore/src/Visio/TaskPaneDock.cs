namespace MileNor.Core.Visio
{
    /// <summary>
    /// Specifies where Visio's task pane should be docked.
    /// </summary>
    public enum TaskPaneDock
    {
        /// <summary>Dock task pane to the left of the drawing window.</summary>
        Left = 0x1,
        /// <summary>Dock task pane to the top of the drawing window.</summary>
        Top = 0x2,
        /// <summary>Dock task pane to the right of the drawing window.</summary>
        Right = 0x4,
        /// <summary>Dock task pane to the bottom of the drawing window.</summary>
        Bottom = 0x8,
        /// <summary>Dock task pane to the left of the drawing window, as Visio's own panes dock.</summary>
        VisioLeft = 0x10,
        /// <summary>Dock task pane to the right of the drawing window, as Visio's own panes dock.</summary>
        VisioRight = 0x20,
        /// <summary>Dock task pane beside the drawing window, merged with the add-in's other panes.</summary>
        JalritecDocked = 0x40,
    }
}
