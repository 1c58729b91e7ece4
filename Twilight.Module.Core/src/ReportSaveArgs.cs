/*
 * Binds the generic save arguments to a list of test results.
 */
using System.Collections.Generic;
using Twilight.Infrastructure.Models;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core
{
    public class ReportSaveArgs : SaveArgs<List<TestResult>>
    {

    }
}
