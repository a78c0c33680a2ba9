using MileNor.Shared.Interfaces;

namespace MileNor.Core.ClientAPIs
{
  /// <summary>
  /// Hands the shared API clients the host, licence key and function key that the
  /// ServiceRegistry's services hold, read at each call.
  /// </summary>
  public class ServiceRegistryApiConfiguration : IApiConfiguration
  {
    public string ApplicationAPIHost => ServiceRegistry.HostService.ApplicationAPIHost;

    public string LicenseKey => ServiceRegistry.LicensingService.Key;

    public string FunctionKey => APIs.FunctionKey;

    public bool IsInitialized => ServiceRegistry.IsInitialized;
  }
}
