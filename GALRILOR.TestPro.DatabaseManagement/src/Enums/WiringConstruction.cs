/*
 * Three construction codes, 0 to 2, held by ICuTestSettings.WiringConstruction.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum WiringConstruction
    {
        Crossover = 0,
        Crossover_1000BASE_T = 1,
        Crossover_2Pairs = 2
    };
}
