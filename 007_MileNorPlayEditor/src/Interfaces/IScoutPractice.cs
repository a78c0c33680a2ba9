/*
 * An internal practice item that exposes a name and a full path.
 */
namespace MileNor.PlayEditor.Interfaces
{
    internal interface IScoutPractice
    {
        string Name { get; }

        string FullPath { get; }
    }
}
