/*
 * Declares an internal class that holds no members and has no behavior.
 */
using Twilight.Module.Core.Models;
namespace Twilight.Module.Core.TPDFileParsers
{
    class NetworkTestConverter
    {
    }
}
