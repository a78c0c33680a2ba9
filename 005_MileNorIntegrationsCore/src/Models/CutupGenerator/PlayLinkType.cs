/*
 * Play links point to a File or a Url; File is default.
 */
namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public enum PlayLinkType
    {
        File,
        Url
    }
}
