/*
 * Builds a T from serializer-read data for one TestResult.
 */
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.TPDFileParsers
{
    public interface IResultConverter<T>
    {
        T Deserialize(IRawResultSerializer serializer, TestResult testResult);
    }
}
