/*
 * Read-only view of a selected template shape: name, type, optional group number.
 */
namespace MileNor.Playbook.Core.Interfaces
{
    public interface ISelectedTemplateItem
    {
        string ShapeName { get; }
        string TemplateType { get; }
        int? GroupNo { get; }
    }
}
