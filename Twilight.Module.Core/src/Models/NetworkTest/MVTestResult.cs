/*
 * Holds one MV copper test outcome for a TestResult, with cable, connector, limit, wiremap and SNR
 * details cascaded on every operation. OverallPass is derived from the SNR list and is not stored.
 * It runs the same loop as the AQ result but checks a different set of speeds and has no PoE part.
 */
using Prism.Mvvm;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Core.Models.NetworkTest
{
    public class MVTestResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(TestResult))]
        public int TestResultId { get; set; }

        public double Length { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public TestResult TestResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CopperCable CopperCable { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CopperConnector CopperConnector { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public ValidatorLimit ValidatorLimit { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public WiremapResult WiremapResult { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SNRResult> SNRResults { get; set; }

        [Ignore]
        public bool OverallPass
        {
            get
            {
                bool tmpResult = true;
                foreach (SNRResult snrResult in SNRResults)
                {
                    if (true == snrResult.IsConnected)
                    {
                        switch (snrResult.ConnectionSpeed)
                        {
                            // At 100M and 1G a link passes only if WorstSNR minus Limit is not
                            // negative: 5.0 against 4.5 gives 0.5, so it passes.
                            case NetworkConnectionSpeed.Speed_100M:
                            case NetworkConnectionSpeed.Speed_1G:
                                tmpResult = ((snrResult.WorstSNR - snrResult.Limit) < 0) ? false : true;
                                break;
                            // At 10M, being connected is enough to pass.
                            case NetworkConnectionSpeed.Speed_10M:
                                tmpResult = (true == snrResult.IsConnected) ? true : false;
                                break;
                            // Any other speed fails, including the multi-gigabit ones.
                            default:
                                tmpResult = false;
                                break;
                        }
                        if (false == tmpResult)
                            break;
                    }
                    else
                    {
                        // A disconnected entry fails everything, and with no entries at all the
                        // property stays true.
                        tmpResult = false;
                        break;
                    }
                }
                return tmpResult;
            }
        }
    }
}
