/*
 * Chooses Time_Bound_Disc, value 0, or Full_Disc, value 1.
 */
namespace Twilight.Module.Core.Models
{    
    public enum NetworkDiscMode
    {
        Time_Bound_Disc,
        Full_Disc
    }
}
