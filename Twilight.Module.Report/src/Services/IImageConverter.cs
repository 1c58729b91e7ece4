/*
 * Converts images between URI strings, byte arrays and BitmapImage objects, offers two methods
 * that return a string for image data given as bytes or as a URI, and returns a string for a
 * WiremapData image.
 */
using System.Windows.Media.Imaging;
using Twilight.Infrastructure.Models;

namespace Twilight.Module.Report.Services
{
    public interface IImageConverter
    {
        BitmapImage GetBitmapImage(string uri);
        BitmapImage GetBitmapImage(byte[] data);
        string GetTempFileFromStream(byte[] data);
        string GetTempFileFromURI(string uri);
        byte[] GetStreamFromBitmapImage(BitmapImage image);
        string GetWiremapImage(WiremapData wiremap);
    }
}
