using System.Windows.Media;

namespace Twilight.Module.Presentation.Providers
{
    /// <summary>
    /// Hands out the stroke colours of a plot's curves, one per call, in a fixed order.
    /// </summary>
    public interface IColorGenerator
    {
        Color GetNextColor();
    }
}
