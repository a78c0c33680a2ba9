/*
 * Pairs the Form type to create for a task pane with its dock position; a null type throws
 * ArgumentNullException.
 */
using System;

namespace MileNor.Core.Visio
{
    public class VisioTaskPaneDefinition
    {
        public Type TaskPaneType { get; }
        public TaskPaneDock Dock { get; }

        public VisioTaskPaneDefinition(Type taskPaneType, TaskPaneDock dock)
        {
            TaskPaneType = taskPaneType ?? throw new ArgumentNullException(nameof(taskPaneType));
            Dock = dock;
        }
    }
}
