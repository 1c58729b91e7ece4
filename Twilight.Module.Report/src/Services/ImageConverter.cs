/*
 * Converts images between byte arrays, URIs, WPF BitmapImage objects and temporary files. Byte
 * input is read through a MemoryStream, and file output goes to a path from TempPath or
 * Path.GetTempFileName. GetTempFileFromURI chains PNG encoding with the file writer.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using Twilight.Control;
using Twilight.Infrastructure.Models;
using System.Windows;
using Twilight.Infrastructure.Extensions;

namespace Twilight.Module.Report.Services
{
    public class ImageConverter : IImageConverter
    {
        public BitmapImage GetBitmapImage(byte[] data)
        {
            // Null bytes give an empty, unfrozen image instead of an exception;
            // GetStreamFromBitmapImage turns such an image into null.
            if (data == null)
            {
                return new BitmapImage();
            }

            using (var stream = new MemoryStream(data))
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = stream;
                // OnLoad reads the whole stream during EndInit, which is why the stream can be
                // disposed when the using block ends. Freeze then makes the image read-only and
                // usable from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
        public BitmapImage GetBitmapImage(string uri)
        {
            return new BitmapImage(new System.Uri(uri));
        }

        public byte[] GetStreamFromBitmapImage(BitmapImage image)
        {
            var stream = new MemoryStream();
            var encoder = new PngBitmapEncoder();
            if (!image.IsFrozen && image.UriSource == null)
                return null;
            
            try
            {
                // A NotSupportedException from BitmapFrame.Create leaves the encoder without this
                // frame, and execution continues to Save.
                encoder.Frames.Add(BitmapFrame.Create(image));
            }
            catch (System.NotSupportedException)
            {
                // do nothing
            }

            encoder.Save(stream);
            return stream.ToArray();
        }

        public string GetTempFileFromStream(byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }

            // The bytes are decoded with System.Drawing and saved to a new temporary path, which
            // is returned; null input gives an empty string instead of a path.
            string file = TempPath.GetTempFileName();
            using (var stream = new MemoryStream(data))
            {
                var image = new System.Drawing.Bitmap(stream);
                image.Save(file);
                return file;
            }
        }

        public string GetTempFileFromURI(string uri)
        {
            return GetTempFileFromStream(GetStreamFromBitmapImage(
                new BitmapImage(new System.Uri(uri))));
        }

        [System.Obsolete]
        public string GetWiremapImage(WiremapData wiremap)
        {
            var presenter = new WiremapPresenter { Data = wiremap };
            var size = new Size(500d, 200d);
            // Measure and Arrange lay the presenter out at 500 by 200 so that RenderTargetBitmap
            // has a size to render. At 96 dpi, pixels equal device-independent units.
            presenter.Measure(size);
            presenter.Arrange(new Rect(size));
            var bmp = new RenderTargetBitmap(500, 200, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            bmp.Render(presenter);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            var tmppath = Path.GetTempFileName();
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                // Rewinds the stream after encoding so that System.Drawing reads the PNG from its
                // start.
                stream.Seek(0, SeekOrigin.Begin);
                var bitmap = new System.Drawing.Bitmap(stream);
                bitmap.Save(tmppath);
            }
            return tmppath;
        }
    }
}
