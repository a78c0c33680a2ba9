/*
 * Link with a path, display name and type; ToString prefers the name, then the path.
 */
namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public class PlayLink
    {
        public string Path { get; set; }
        public string DisplayName { get; set; }
        public PlayLinkType Type { get; set; }

        public override string ToString() => DisplayName ?? Path ?? string.Empty;
    }
}
