using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Twilight.Infrastructure
{
    public static class ControlOps
    {
        /// <summary>
        /// Renders the visual, at its rendered size, into a bitmap of the given resolution (96 is
        /// one pixel per device-independent unit).
        /// </summary>
        public static BitmapSource CaptureScreen(Visual target, double dpiX, double dpiY)
        {
            var bounds = VisualTreeHelper.GetDescendantBounds(target);
            var bitmap = new RenderTargetBitmap((int)(bounds.Width * dpiX / 96.0), (int)(bounds.Height * dpiY / 96.0), dpiX, dpiY, PixelFormats.Pbgra32);
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(target), null, new Rect(new Point(), bounds.Size));
            }
            bitmap.Render(visual);
            return bitmap;
        }
    }
}
