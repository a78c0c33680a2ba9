namespace MileNor.Core.ClientAPIs
{
  /// <summary>
  /// The package API as the add-ins register it in the ServiceRegistry.
  /// </summary>
  public interface IPackageAPI : MileNor.Shared.ClientAPIs.IPackageAPI
  {
  }
}
