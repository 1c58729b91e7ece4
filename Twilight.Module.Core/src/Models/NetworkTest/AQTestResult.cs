/*
 * Holds one AQ copper test outcome linked to its TestResult, with cable, connector, limit,
 * wiremap, per-link SNR and PoE details, all cascaded on every operation. OverallPass is computed
 * from the SNR results and is not stored.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Core.Models.NetworkTest
{
    public class AQTestResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(TestResult))]
        public int TestResultId { get; set; }

        public double Length { get; set; }
        public bool IsPoE { get; set; }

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
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public PoEResult PoEResult { get; set; }

        /// <summary>
        /// Starts as true, so an empty SNR list passes, and the first failing entry ends the loop
        /// and returns false.
        /// </summary>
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
                            // Multi-gigabit links pass only when WorstSNR is at least Limit:
                            // WorstSNR 3.2 with Limit 4.0 gives -0.8, which is below zero, so the
                            // result fails.
                            case NetworkConnectionSpeed.Speed_2_5G:
                            case NetworkConnectionSpeed.Speed_5G:
                            case NetworkConnectionSpeed.Speed_10G:
                                tmpResult = ((snrResult.WorstSNR - snrResult.Limit) < 0) ? false : true;
                                break;
                            // At these speeds a connected link passes on being connected alone,
                            // with no SNR comparison.
                            case NetworkConnectionSpeed.Speed_100M:
                            case NetworkConnectionSpeed.Speed_1G:
                                tmpResult = (true == snrResult.IsConnected) ? true : false;
                                break;
                            // Any other speed counts as a failure even when the link is connected.
                            default:
                                tmpResult = false;
                                break;
                        }

                        if (false == tmpResult)
                            break;
                    }
                    else
                    {
                        // A disconnected entry fails the whole result, whatever the other entries
                        // hold.
                        tmpResult = false;
                        break;
                    }
                }
                return tmpResult;
            }
        }
    }
}
