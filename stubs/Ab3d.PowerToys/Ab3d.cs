// Stands in for Ab3d.PowerToys (3D helpers for WPF). The parts only import its namespaces
// (`using Ab3d;` in 003 PlayParser/TreeRoute.cs, `using Ab3d.PowerToys.Extensions;` in
// 003 Activity/DownloadApplication.cs) and call none of its members, so each namespace holds
// one empty class that keeps the import valid.
namespace Ab3d
{
    public static class PowerToysInfo { }
}

namespace Ab3d.PowerToys.Extensions
{
    public static class CollectionExtensions { }
}
