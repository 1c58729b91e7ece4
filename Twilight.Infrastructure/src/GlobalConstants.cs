/*
 * Holds constants shared across the program: a length conversion factor and a unit symbol.
 */
namespace Twilight.Infrastructure
{
    public static class GlobalConstants
    {
        /// <summary>Feet in one metre.</summary>
        public const double M2FT_CONSTANT = 3.28084;

        public const string OHM_SYMBOL = "\u03A9";
    }
}
