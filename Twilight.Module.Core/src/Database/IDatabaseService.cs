/*
 * Contract for a service that owns one SQLite database file of test results: create or load it,
 * import result files or transfer data, save, save as, roll back and close it. Callers get the
 * open SQLiteConnection and can subscribe to loaded, closed and import-progress events.
 */
using System.Collections.Generic;
using System;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.TPDFileParsers;
using SQLite;
using Prism.Events;

namespace Twilight.Module.Core.Database
{
    public interface IDatabaseService
    {
        string Filename { get; }
        bool IsModified { get; }
        bool CreateNew(string filepath);
        bool Load(string filepath);
        int InsertTestResults(string[] filenames, out string incompatible);
        SQLiteConnection Database { get; }
        event EventHandler DatabaseLoaded;
        event EventHandler DatabaseClosed;
        event EventHandler<ProgressEventArgs> ImportProgress;
        /// <summary>
        /// Takes parsed transfer data and a Hierarchy instead of file names.
        /// </summary>
        List<TestResult> InsertTestResults(TransferTestResult transData, Hierarchy hierarchy);
        int InsertOTDRTestResults(string[] filenames, out string incompatible);
        void FetchFullTestResult(TestResult testResult);
        void LoadDefault();
        void ImportToProjectHierarchy(TestResult testResult);
        void CloseDatabase();
        void Save(bool isClosing = false);
        void Rollback();
        void SaveAs(string filepath);
    }
}
