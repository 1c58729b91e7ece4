/*
 * Builds the (+) channel limits, then empties GetInfoLimits. TCL and ELTCTL are then no longer
 * listed there, but their curves stay in GetRFLimits.
 */
namespace Twilight.Module.Core.Recertification
{
    public class CAT6ACHPlusPlusLimitProvider : CAT6ACHPlusLimitProvider
    {
        public override void InitLimit(int[] sweepFreq)
        {
            base.InitLimit(sweepFreq);

            GetInfoLimits.Clear(); 
        }

        public override string Name { get { return "CAT 6A Channel (++)"; } }
    }
}
