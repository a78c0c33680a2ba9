/*
 * Contract for a controller that opens and closes a template for editing, adds template items
 * under a group number and raises SelectionChanged so listeners can read SelectedItem.
 */
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ITemplateEditorController
    {
        event EventHandler SelectionChanged;
        ISelectedTemplateItem SelectedItem { get; }

        bool TryOpenTemplate(ITemplateItem template);
        bool TryCloseTemplate();
        void AddTemplateItems(int groupNo, List<TemplateItem> toAdd);
        void RaiseSelectionChanged();
        void ApplyGroupNo(int groupNo);
    }
}
