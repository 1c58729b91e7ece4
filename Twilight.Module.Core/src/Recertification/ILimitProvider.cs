/*
 * Contract for one copper limit set, named by standard, grade and interface. InitLimit takes an
 * int array of sweep frequencies, GetRFLimits maps each RFType to a list of doubles, and the loop
 * and UB resistance limits are single doubles.
 */
using System;
using System.Collections.Generic;

namespace Twilight.Module.Core.Recertification
{
    public interface ILimitProvider
    {
        String Name { get; }
        String Standard { get; }
        Models.Copper.CopperLimitGrade LimitGrade { get; }
        Models.Copper.CopperLimitInterface LimitInterface { get; }
        int NoPoints { get; }

        void InitLimit(int[] sweepFreq);

        Dictionary<Models.Copper.RFType, List<double>> GetRFLimits { get; }
        List<Models.Copper.RFType> GetInfoLimits { get; }
        double GetLoopResistanceLimit { get; }
        double GetUBResistanceLimit { get; }
        double GetUBResistanceP2PLimit { get; }
        bool IsUBResistanceApply { get; }
    }
}
