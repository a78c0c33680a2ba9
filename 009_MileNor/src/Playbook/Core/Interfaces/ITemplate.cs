/*
 * Contract for a template whose slots sit in a SortedDictionary keyed by int, so they enumerate in
 * ascending key order; it finds empty slots, maps shape names to slots and renumbers from a start
 * number.
 */
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ITemplate
    {
        bool IsFull { get; }
        bool IsValidTemplate { get; }
        SortedDictionary<int, ITemplateSlot> Slots { get; }

        ITemplateSlot GetNextEmptySlot();
        bool TryGetSlotForShape(string selectedShapeName, out ITemplateSlot slot);
        int UpdateNumbering(int startNumber);
        
        bool ResetNumber { get; }
        bool ResetNumberChanged(bool pressed);
        Dictionary<string, string> PlayInfo { get; }
    }
}
