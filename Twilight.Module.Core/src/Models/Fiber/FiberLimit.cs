using SQLiteNetExtensions.Attributes;
using SQLite;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Fiber
{
    public class FiberLimit
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(FxTestResult))]
        public int FxTestResultId { get; set; }
        public string Name { get; set; }
        public string Standard { get; set; }
        public FiberPerformanceGrade PerformanceGrade { get; set; }
        public FiberLimitType LimitType { get; set; }
        public FiberConfiguration Configuration { get; set; }
        public double TotalLoss1 { get; set; }
        public double TotalLoss2 { get; set; }
        public double LossPerKM1 { get; set; }
        public double LossPerKM2 { get; set; }
        public int NoConnectors { get; set; }
        public double ConnectorLoss { get; set; }
        public int NoSplices { get; set; }
        public double SpliceLoss { get; set; }
        public int NoEndConnectors { get; set; }
        public double EndConnectorLoss { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public FxTestResult FxTestResult { get; set; }
        /// <summary>
        /// A Certification limit is built from length and component counts, so FxTestResult must be
        /// loaded. Other limit types return the stored TotalLoss1. Example: 3.5 per km with Length
        /// 2000 gives 7.0, plus 2 connectors at 0.75 gives 8.5.
        /// </summary>
        [Ignore]
        public double LossLimitW1 => LimitType == FiberLimitType.Certification ? 
            LossPerKM1 * 0.001 * FxTestResult.Length + NoConnectors * ConnectorLoss + NoEndConnectors * EndConnectorLoss + NoSplices * SpliceLoss : //either or calculate
            TotalLoss1; //total loss
        /// <summary>
        /// Same rule as LossLimitW1 but uses LossPerKM2 and TotalLoss2. Connector, end connector
        /// and splice losses are shared by both.
        /// </summary>
        [Ignore]
        public double LossLimitW2 => LimitType == FiberLimitType.Certification ?
            LossPerKM2 * 0.001 * FxTestResult.Length + NoConnectors * ConnectorLoss + NoEndConnectors * EndConnectorLoss + NoSplices * SpliceLoss : //either or calculate
            TotalLoss2; //total loss
    }
}
