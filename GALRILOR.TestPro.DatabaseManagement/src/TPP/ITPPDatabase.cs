/*
 * Disposable contract for a TPP database of test results arranged in a hierarchy. Callers insert
 * results from file names, raw bytes or objects, rename, replace or delete them by integer id, and
 * build the hierarchy from its root. They can move results between nodes, list summaries per node
 * and expand them into full results, then persist with Save or SaveAs. Every call reports a
 * TPPError.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.TPP
{
    public interface ITPPDatabase : IDisposable
    {
        TPPError InsertTestResults(params string[] filename);
        TPPError InsertTestResults(params byte[][] rawDatas);
        TPPError InsertTestResults(in List<ITestResult> testResults);
        TPPError ReplaceTestResult(in int id, ref ITestResult testResults);
        TPPError RenameLabel(in int id, string name);
        TPPError RenameOperator(in int id, string name);

        TPPError DeleteTestResults(params int[] ids);

        TPPError InsertHierarchy(in IHierarchy hierarchy);
        TPPError DeleteHierarchy(int id);
        TPPError GetRootHierarchy(out IHierarchy root);
        /// <summary>
        /// Taking the node by ref lets the call update the caller's hierarchy object.
        /// </summary>
        TPPError GetHierarchyChildren(ref IHierarchy hierarchy);

        TPPError MoveTestResultToHierarchy(int testResultId, int hierarchyId);

        TPPError GetSummaryTestResults(in IHierarchy hierarchy, out List<ITestResultSummary> testResultSummary);
        TPPError GetFullTestResult(in ITestResultSummary testResultSummary, out ITestResult testResult);
        TPPError GetFullTestResult(in List<ITestResultSummary> testResultSummary, out List<ITestResult> testResults);

        TPPError Save();
        TPPError SaveAs(string filename);
    }
}
