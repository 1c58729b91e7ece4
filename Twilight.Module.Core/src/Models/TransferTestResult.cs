/*
 * Serializable holder that pairs a source database name with a sequence of result id and UUID
 * entries. FORMAT is a fixed constant name for this payload.
 */
using System;
using System.Collections.Generic;

//Used for Testdata transfer


namespace Twilight.Module.Core.Models
{
    [Serializable]
    public class TransferTestResult
    {
        public const string FORMAT = "TestDataProFormat";

        private string _dbSource;
        private IEnumerable<transTestResultInfo> _testResults;

        public string DBSource
        {
            get { return _dbSource; }
            set { _dbSource = value; }
        }
        public IEnumerable<transTestResultInfo> TestResults
        {
            get { return _testResults; }
            set { _testResults = value; }
        }
    }
}
