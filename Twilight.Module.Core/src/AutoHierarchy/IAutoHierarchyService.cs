/*
 * Declares the single entry point, implemented by AutoHierarchyService, that files test results
 * into hierarchy nodes.
 */
using System.Collections.Generic;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.AutoHierarchy
{
    public interface IAutoHierarchyService
    {
        void AutoHierarchy(IEnumerable<LabelHierarchy> hierarchies, IEnumerable<TestResult> testResults);
    }
}
