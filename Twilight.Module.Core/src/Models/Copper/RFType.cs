using Twilight.Infrastructure.Converters;


namespace Twilight.Module.Core.Models.Copper
{
    /// <summary>
    /// This enum represents the RF types for copper test results. 
    /// </summary>
    public enum RFType
    { 
        /// <summary>
        /// These are used as keys in ILimitProvider.GetRFLimits. Implicit values run 0 to 22.
        /// </summary>
        IL,
        RL,
        NEXT,
        ACRF,
        ACRN,
        PSNEXT,
        PSACRF,
        PSACRN,
        TCL,
        ELTCTL,
        NEXTLocator,
        RLLocator,
        Impedance,
        ShieldLocator,       // Shield Locator
        RL_forward,
        DelayMargin, ILRef, ILDev, IRLRef, DCLR, DCUBR, Delay, DelaySkew,   // named by the reports only
    }
}
