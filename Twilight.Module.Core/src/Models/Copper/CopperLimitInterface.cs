/*
 * Which copper limit applies: channel, link or patch cord, values 0 to 2.
 */
namespace Twilight.Module.Core.Models.Copper
{
    public enum CopperLimitInterface
    {
        Limit_Channel,
        Limit_Link,
        Limit_PatchCord
    }
}
