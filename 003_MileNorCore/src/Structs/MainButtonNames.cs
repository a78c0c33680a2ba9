/*
 * Main button name strings; ScoutGrid's value is "TemplateEditor", not "ScoutGrid".
 */
namespace MileNor.Core.Structs
{
    public struct MainButtonNames
    {
        public const string Playbook = "PlayBook";
        public const string PlayEditor = "PlayEditor";
        public const string ScoutGrid = "TemplateEditor";
    }
}
