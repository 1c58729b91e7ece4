using System.Windows.Media;

namespace Twilight.Module.Presentation.Providers
{
    /// <summary>
    /// Cycles through a list of well distinguishable colours; red is left out because the limit
    /// line is red. Registered per resolve, so every plot starts again with the first colour.
    /// </summary>
    public class ColorGenerator : IColorGenerator
    {
        private static readonly Color[] _colors =
        {
            Colors.Blue, Colors.Green, Colors.Orange, Colors.Purple, Colors.Brown, Colors.DeepSkyBlue,
            Colors.Magenta, Colors.Olive, Colors.Teal, Colors.Navy, Colors.Goldenrod, Colors.SlateGray
        };

        private int _index;

        public Color GetNextColor()
        {
            var color = _colors[_index % _colors.Length];
            _index++;
            return color;
        }
    }
}
