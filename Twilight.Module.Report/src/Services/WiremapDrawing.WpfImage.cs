/*
 * Turns wire-map data into a picture and estimates a length from it. WiremapToImage lays out a
 * WiremapPresenter off screen at the given size, renders it at 96 dpi, encodes it as PNG and loads
 * that back as a BitmapImage. GetLength works from the X positions of points A to D, measured
 * against half the image width.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Twilight.Infrastructure.Models;
using Twilight.Control;

namespace Twilight.Module.Report.Services
{
    public partial class WiremapDrawing : IWiremapDrawing
    {
        public BitmapImage WiremapToImage(WiremapData wiremap, double width, double height)
        {
            // Width and height are cut to whole pixels here.
            var bmp = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Pbgra32);
            var presenter = new WiremapPresenter() { Data = wiremap };
            // Measure and Arrange must run before Render; the presenter is never placed in a
            // window, so without them it has no layout and draws nothing.
            presenter.Measure(new Size(width, height));
            presenter.Arrange(new Rect(0, 0, width, height));
            bmp.Render(presenter);

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            var memoryStream = new MemoryStream();
            encoder.Save(memoryStream);
            var img = new BitmapImage();
            // Save leaves the stream position at its end, so it is rewound before the image reads
            // it.
            memoryStream.Seek(0, SeekOrigin.Begin);
            img.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the image keeps its pixels without
            // needing the stream afterwards.
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.StreamSource = memoryStream;
            img.EndInit();
            return img;
        }

        public double GetLength(WiremapData wiremap)
        {
            var b = wiremap.Image.Data.Width / 2;
            var l = wiremap.Image.Data.Height / 2;
            // Both branches come to |s| + |o|. For example, ActDis(-3, 5) and ActDis(3, -5) both
            // give 8.
            Func<double, double, double> ActDis = (s, o) =>
            {
                if (s < 0)
                {
                    return Math.Abs(s) + Math.Abs(o);
                }
                return s + Math.Abs(o);
            };
            var ad = ActDis(wiremap.A.X, -b);
            var bd = ActDis(wiremap.B.X, -b);
            var cd = ActDis(wiremap.C.X, b);
            var dd = ActDis(wiremap.D.X, b);

            var ld = (4.3 * wiremap.Scaling) / Math.Abs((ad - cd)) * (b * 2);
            var hd1 = ActDis(b, -wiremap.A.X);
            var hd2 = ActDis(-b, -wiremap.B.X);
            var hf = Math.Max(hd1, hd2) * ld;
            var ve = Math.Abs(wiremap.C.X - wiremap.A.X) + Math.Abs(wiremap.D.X - wiremap.B.X);
            // The vertical spread ve is scaled by ld / 100 and added to the horizontal part hf.
            var ttlLength = hf + ve * ld / 100;
            // A total below 1 is reported as 0.
            if (ttlLength < 1) { return 0; }
            return ttlLength;
        }
    }
}
