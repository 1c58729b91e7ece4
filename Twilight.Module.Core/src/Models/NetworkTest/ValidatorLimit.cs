/*
 * Stores one limit value for each speed column from TenG to OneHundred, plus a PoE standard and
 * connection speed, for a validation test. It carries foreign keys to both AQTestResult and
 * MVTestResult, each joined one-to-one, and a key left unset stays 0.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.NetworkTest
{
	public class ValidatorLimit
	{
	    [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(AQTestResult))]
        public int AQTestResultId { get; set; }
        [ForeignKey(typeof(MVTestResult))]
        public int MVTestResultId { get; set; }
        public NetworkConnectionSpeed ConnectionSpeed { get; set; }
        public double TenG { get; set; }
        public double FiveG { get; set; }
        public double TwoFiveG { get; set; }
        public double OneG { get; set; }
        public double OneHundred { get; set; }
        public PoEStandard PoEStandard { get; set; }
		[OneToOne(CascadeOperations = CascadeOperation.All)]
        public AQTestResult AQTestResult { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
	    public MVTestResult MVTestResult { get; set; }
    }
}
