/*
 * Declares one operation that imports custom limits from a folder and returns a bool.
 */
namespace Twilight.Module.Core.TestPro
{
    public interface IImportCustomLimitService
    {
        bool ImportCustomLimit(string folder);
    }
}
