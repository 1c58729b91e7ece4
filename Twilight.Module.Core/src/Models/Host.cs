/*
 * Named host choices indexed 0 to 4, with Other as 5.
 */
namespace Twilight.Module.Core.Models
{    
    public enum Host
    {
        Google,
        MSN,
        Bing,
        Yahoo,
        Apple,
        Other
    }
}
