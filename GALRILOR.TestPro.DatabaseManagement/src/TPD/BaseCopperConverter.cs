/*
 * Reads copper cable and connector descriptions from a shared serializer in fixed field order. The
 * cable is name, manufacturer, three enum ints, then NVP and impedance as doubles. The connector
 * is name, manufacturer and two enum ints. Each read advances the same stream, so callers must
 * invoke these at the right position. Both return NoError, and the enum casts accept any int
 * without checking it is defined.
 */
using System.Text;

using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    public class BaseCopperConverter
    {
        protected TPDError DeserializeCopperCable(in IQtDataSerializer serializer, out ICuCable copperCable)
        {
            copperCable = new CopperCable()
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString(),
                CableType = (CopperCableType) serializer.GetInt(),
                PerformanceGrade =  (PerformanceGrade) serializer.GetInt(),
                PairCombo = (PairCombination) serializer.GetInt(),
                NVP = serializer.GetDouble(),
                Impedance = serializer.GetDouble()
            };

            return TPDError.NoError;
        }

        protected TPDError DeserializeCopperConnector( in IQtDataSerializer serializer, out ICuConnector copperConnector)
        {
            copperConnector = new CopperConnector()
            {
                Name = serializer.GetString(),
                Manufacturer = serializer.GetString(),
                ConnectorType = (CopperConnectorType)serializer.GetInt(),
                PerformanceGrade = (PerformanceGrade)serializer.GetInt()
            };

            return TPDError.NoError;
        }
    }
}
