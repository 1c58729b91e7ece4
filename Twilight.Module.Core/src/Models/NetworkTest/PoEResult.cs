/*
 * Defines the PoE detection enums and the PoEResult row. The row records power-sourcing detection,
 * standard, class, pair use and measured voltage, current and power for one AQ test. Each enum
 * member carries EnumString text and is stored by its integer value.
 */
using SQLite;
using Twilight.Infrastructure.Converters;

namespace Twilight.Module.Core.Models.NetworkTest
{
    public enum PSEType : int
    {
        [EnumString("Not Detected")]
        NotDetected = 0,
        [EnumString("Type 1")]
        Type1 = 1,
        [EnumString("Type 2")]
        Type2 = 2,
        [EnumString("Type 3")]
        Type3 = 3,
        [EnumString("Type 4")]
        Type4 = 4,
    }

    public enum PoEStandard : int
    {
        [EnumString("Not Detected")]
        NotDetected = 0,
        [EnumString("IEEE 802.3af/at")]
        IEEE802dot3af = 1,
        [EnumString("IEEE 802.3bt")]
        IEEE802dot3bt = 2,
        [EnumString("PoE++")]
        POEPlusPlus = 3
    }

    /// <summary>
    /// Zero means not detected, and each class sits one above its own number: Class 0 is 1, Class 4
    /// is 5 and Class 8 is 9.
    /// </summary>
    public enum PDClass : int
    {
        [EnumString("Not Detected")]
        NotDetected = 0, //None
        [EnumString("Class 0")]
        Class0 = 1, //Class 0
        [EnumString("Class 1")]
        Class1 = 2, //Class 1
        [EnumString("Class 2")]
        Class2 = 3, //Class 2
        [EnumString("Class 3")]
        Class3 = 4, //Class 3
        [EnumString("Class 4")]
        Class4 = 5, //Class 4
        [EnumString("Class 5")]
        Class5 = 6, //Class 5
        [EnumString("Class 6")]
        Class6 = 7, //Class 6
        [EnumString("Class 7")]
        Class7 = 8, //Class 7
        [EnumString("Class 8")]
        Class8 = 9 //Class 8
    }

    /// <summary>
    /// The pin numbers noted beside each pair set are the conductors it uses, and PairSetABCD
    /// covers all eight.
    /// </summary>
    public enum PoECablePairing : int
    {
        [EnumString("Not Detected")]
        NotDetected = 0,
        [EnumString("Pair Set A")] //3,6
        PairSetA = 1,
        [EnumString("Pair Set B")] //1,2
        PairSetB = 2,
        [EnumString("Pair Set A and B")] //1,2,3,6
        PairSetABs = 3,
        [EnumString("Pair Set C and D")] //4,5,7,8
        PairSetCD = 4,
        [EnumString("PaiSet A, B, C and D")] //1,2,3,4,5,6,7,8
        PairSetABCD = 5
    }

    /// <summary>
    /// There is one PoE row per AQ test, found through AQTestResultId, and the back reference to
    /// AQTestResult cascades on every operation.
    /// </summary>
    public class PoEResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The SQLiteNetExtensions attributes are written with their full names because that
        /// namespace is not imported in this file.
        /// </summary>
        [SQLiteNetExtensions.Attributes.ForeignKeyAttribute(typeof(AQTestResult))]
        public int AQTestResultId { get; set; }

        public bool IsPseDetected { get; set; }
        public PSEType PSEType { get; set; }
        public double PSEAllocPwr { get; set; }
        public PoEStandard Standard { get; set; }
        public PDClass PDClass { get; set; }
        public PoECablePairing CablePairing { get; set; }
        public double Voltage { get; set; }
        public double Current { get; set; }
        public double Power { get; set; }

        [SQLiteNetExtensions.Attributes.OneToOneAttribute(CascadeOperations = SQLiteNetExtensions.Attributes.CascadeOperation.All)]
        public AQTestResult AQTestResult { get; set; }
    }
}
