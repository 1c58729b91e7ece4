/*
 * Mutable pair of double coordinates, both set together through the constructor.
 */
namespace Twilight.Module.Core.Models
{
    public class PointXY
    {
        public PointXY(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }
        public double X { get; set; }
        public double Y { get; set; }
    }
}
