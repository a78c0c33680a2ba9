/*
 * Task pane name strings; ScoutGrid's value here is "ScoutGrid", while MainButtonNames maps
 * ScoutGrid to "TemplateEditor".
 */
namespace MileNor.Core.Structs
{
    public struct TaskPaneNames
    {
        public const string Playbook = "PlayBook";
        public const string PlayEditor = "PlayEditor";
        public const string ScoutGrid = "ScoutGrid";
        public const string IntegrationGrid = "IntegrationGrid";
    }
}
