/*
 * Supplies PackageAPI's host, keys, and whether those values are set.
 */
namespace MileNor.Shared.Interfaces
{
    public interface IApiConfiguration
    {
        string ApplicationAPIHost { get; }
        string LicenseKey { get; }
        string FunctionKey { get; }
        bool IsInitialized { get; }
    }
}
