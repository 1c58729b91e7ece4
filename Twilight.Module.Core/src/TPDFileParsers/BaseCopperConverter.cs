/*
 * Rebuilds copper cable and connector descriptions from a serializer that hands out values one
 * after another, so each method consumes a fixed sequence of fields and must be called exactly
 * where that record begins in the stream.
 */
using System.Text;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Core.TPDFileParsers
{
    public class BaseCopperConverter
    {
        protected CopperCable DeserializeCopperCable(IRawResultSerializer serializer)
        {
            // Fields are read in initializer order: two strings, three ints cast to enums, then
            // two doubles; reordering these lines shifts every later read.
            return new CopperCable()
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString(),
                CableType = (CopperCableType)serializer.GetInt(),
                PerformanceGrade = (PerformanceGrade)serializer.GetInt(),
                PairCombo = (PairCombination)serializer.GetInt(),
                NVP = serializer.GetDouble(),
                Impedance = serializer.GetDouble(),
            };
        }

        /// <summary>
        /// Consumes two strings and two ints, the connector record that follows the cable record in
        /// BaseTConverter.Deserialize.
        /// </summary>
        protected CopperConnector DeserializeCopperConnector(IRawResultSerializer serializer)
        {
            return new CopperConnector()
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString(),
                ConnectorType = (CopperConnectorType)serializer.GetInt(),
                PerformanceGrade = (PerformanceGrade)serializer.GetInt(),
            };
        }
    }
}
