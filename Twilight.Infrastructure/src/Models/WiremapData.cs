namespace Twilight.Infrastructure.Models
{
    /// <summary>
    /// What a wiremap drawing shows: one WireData per wire, in wire order, and the AC shield state.
    /// </summary>
    public class WiremapData
    {
        public WireDatas WireDatas { get; set; } = new WireDatas();
        public bool IsACShieldGood { get; set; }
        public double ACShieldLocalDTF { get; set; }
        public double ACShieldRemoteDTF { get; set; }
    }
}
