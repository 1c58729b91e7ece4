namespace Twilight.Module.Presentation.Models
{
    /// <summary>
    /// One VLAN's share of the frames seen in a network test.
    /// </summary>
    public class VLANInfo
    {
        public string VLANId { get; set; }

        public string FrameName { get; set; }

        public int Percentage { get; set; }
    }
}
