/*
 * Empty public class whose only member is a parameterless constructor.
 */
namespace MileNor.Core.Assets.Toolbox
{
    public class ToolboxBitmapRoot
    {
        public ToolboxBitmapRoot()
        {
        }
    }
}
