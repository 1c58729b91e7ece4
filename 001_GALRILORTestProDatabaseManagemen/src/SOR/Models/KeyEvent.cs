using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public partial class KeyEvent : ISORSerializer
    {        
        public KeyEvent(ISORDataReader reader)
        {
            Load(reader);
        }
        public KeyEvent()
        {
        }

        public short EventNumber { get; set; }
        public int EventPropagationTime { get; set; }
        public short AttenuationCoefficientLeadInFiber { get; set; }
        public short EventLoss { get; set; }
        public int EventReflectance { get; set; }
        public string EventCode { get; set; }
        public string LossMeasurementTechnique { get; set; }
        public int MarkerLocation1 { get; set; }
        public int MarkerLocation2 { get; set; }
        public int MarkerLocation3 { get; set; }
        public int MarkerLocation4 { get; set; }
        public int MarkerLocation5 { get; set; }
        public string Comment { get; set; }
    }
}
