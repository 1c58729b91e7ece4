/*
 * Contract for turning a file path into parsed HeaderData.
 */
namespace Twilight.TPDXParser.HeaderUnit
{
    public interface IHeader
    {
        HeaderData Deserialize(string filename);
    }
}
