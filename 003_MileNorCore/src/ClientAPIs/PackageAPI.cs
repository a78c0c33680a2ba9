/*
 * Package API client configured from ServiceRegistry through ServiceRegistryApiConfiguration.
 */
namespace MileNor.Core.ClientAPIs
{
  public class PackageAPI : MileNor.Shared.ClientAPIs.PackageAPI, IPackageAPI
  {
    public PackageAPI() : base(new ServiceRegistryApiConfiguration()) { }
  }
}
