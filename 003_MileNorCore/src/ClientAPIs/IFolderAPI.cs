namespace MileNor.Core.ClientAPIs
{
  /// <summary>
  /// The folder API as the add-ins register it in the ServiceRegistry.
  /// </summary>
  public interface IFolderAPI : MileNor.Shared.ClientAPIs.IFolderAPI
  {
  }
}
