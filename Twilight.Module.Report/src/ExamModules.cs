/*
 * Declares an empty static class in the report module namespace.
 */
using Twilight.Module.Core;

namespace Twilight.Module.Report
{
    public static class ExamModules
    {
    }
}
