/*
 * Settings that hold one readable and writable folder string.
 */
namespace MileNor.PlayEditor.Interfaces
{
    public interface IScoutSettings
    {
        string Folder { get; set; }
    }
}
