/*
 * Contract exposing a single Default property of type IAddInSettings.
 */
namespace MileNor.Core.Interfaces
{
    public interface ISettingsService
    {
        IAddInSettings Default { get; }
    }
}
