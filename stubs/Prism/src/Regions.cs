// Stand-in for Prism's region manager (Prism.Regions), which no package registry serves.
// The Twilight parts only have it injected and call none of its members.
namespace Prism.Regions
{
    public interface IRegionManager
    {
    }

    public class RegionManager : IRegionManager
    {
    }
}
