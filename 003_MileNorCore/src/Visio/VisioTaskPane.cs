/*
 * Tracks one named Visio task pane definition and its instances, with one VisioTaskPaneItem per
 * Visio window, matched by window ID. CreateTaskPaneInstance builds the pane for the active window
 * if the list has none for it. The TaskPaneInstance property returns the live pane for the active
 * window, and removes a destroyed entry when it meets one. FromDictionary builds one VisioTaskPane
 * per definition, all sharing one Visio application.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Visio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Visio.Application;

namespace MileNor.Core.Visio
{
    // Telling Visio about our task pane so that when it opens, it knows about it
    public class VisioTaskPane
    {
        private readonly Application _application;

        public string Name { get; }
        public VisioTaskPaneDefinition Definition { get; }

        //the taskpane instance for the current window
        public VisioTaskPaneItem TaskPaneInstance => GetTaskPaneInstance();

        //a list of task pane instance, one for each Visio Window
        public List<VisioTaskPaneItem> TaskPaneInstances { get; } = new List<VisioTaskPaneItem>();

        public VisioTaskPane(Application application, string taskPaneName, VisioTaskPaneDefinition taskPaneType)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Name = taskPaneName;
            Definition = taskPaneType;
        }

        /// <summary>
        /// Each dictionary key becomes the pane's Name and its key in the result.
        /// </summary>
        public static Dictionary<string, VisioTaskPane> FromDictionary(Application application, Dictionary<string, VisioTaskPaneDefinition> dict)
        {
            var result = new Dictionary<string, VisioTaskPane>();
            foreach (var kvp in dict)
            {
                result[kvp.Key] = new VisioTaskPane(application, kvp.Key, kvp.Value);
            }
            return result;
        }

        /// <summary>
        /// Returns null when there is no active window, when no entry exists, or when the entry is
        /// destroyed. A destroyed entry is removed, so a later CreateTaskPaneInstance builds a new
        /// one.
        /// </summary>
        private VisioTaskPaneItem GetTaskPaneInstance()
        {
            VisioTaskPaneItem taskPane = null;
            if (_application.TryGetActiveWindowId(out int windowId))
            {
                var existingPane = TaskPaneInstances.FirstOrDefault(t => t.WindowId == windowId);
                if (existingPane != null && !existingPane.IsDestroyed)
                {
                    taskPane = existingPane;
                }
                else if (existingPane != null && existingPane.IsDestroyed)
                {
                    TaskPaneInstances.Remove(existingPane);
                }
            }
            return taskPane;
        }

        /// <summary>
        /// An existing entry for the window is returned even if destroyed. Reading TaskPaneInstance
        /// first prunes such an entry, so a new pane is created.
        /// </summary>
        public VisioTaskPaneItem CreateTaskPaneInstance()
        {
            VisioTaskPaneItem taskPane = null;
            if (_application.TryGetActiveWindow(out var window))
            {
                taskPane = TaskPaneInstances.FirstOrDefault(t => t.WindowId == window.ID);
                if (taskPane == null)
                {
                    // TaskPaneType needs a public parameterless constructor and must derive from
                    // Form, or the cast throws InvalidCastException.
                    var form = (Form)Activator.CreateInstance(Definition.TaskPaneType);
                    taskPane = new VisioTaskPaneItem(window.ID, form);
                    taskPane.CreateWindow(window, Definition.Dock);
                    // The item is added only after CreateWindow returns, so if CreateWindow
                    // throws, no entry is recorded.
                    TaskPaneInstances.Add(taskPane);

                }
            }
            // Null when Visio has no active window.
            return taskPane;
        }
    }
}
