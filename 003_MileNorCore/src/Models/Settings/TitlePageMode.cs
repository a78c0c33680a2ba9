/*
 * Title page modes, automatic or custom; AutoGenerate is the default value.
 */
namespace MileNor.Core.Models.Settings
{
    public enum TitlePageMode
    {
        AutoGenerate,
        Custom
    }
}
