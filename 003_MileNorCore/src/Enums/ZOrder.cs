using System.ComponentModel.DataAnnotations;

namespace MileNor.Core.Enums
{
    /// <summary>
    /// Where an inserted play drawing goes in the page's stacking order; the settings form lists
    /// these through EnumList by their Display names.
    /// </summary>
    public enum ZOrder
    {
        [Display(Name = "Bring to Front")]
        BringToFront,
        [Display(Name = "Send to Back")]
        SendToBack,
    }
}
