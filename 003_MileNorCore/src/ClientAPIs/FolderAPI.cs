/*
 * Exposes the shared folder API under this assembly's interface, configured from the service
 * registry.
 */
using MileNor.Shared.ClientAPIs;

namespace MileNor.Core.ClientAPIs
{
  public class FolderAPI : MileNor.Shared.ClientAPIs.FolderAPI, IFolderAPI, MileNor.Shared.ClientAPIs.IFolderAPI
  {
    public FolderAPI() : base(new ServiceRegistryApiConfiguration()) { }
  }
}
