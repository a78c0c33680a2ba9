/*
 * Contract that turns a help topic string into a URL string.
 */
namespace MileNor.Core.Interfaces
{
    public interface IHelpService
    {
        string GetHelpTopicUrl(string topic);
    }
}
