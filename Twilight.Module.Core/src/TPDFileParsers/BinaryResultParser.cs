/*
 * Opens a result file for binary reading, creates a TestResult whose UUID comes from the file
 * name, and points the injected serializer at the file's reader so later converters can read from
 * it.
 */
using System;
using System.IO;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.NetworkTest;
using Unity;

namespace Twilight.Module.Core.TPDFileParsers
{
    public partial class BinaryResultParser : IRawResultParser
    {
        private readonly IUnityContainer _container;
        private readonly IRawResultSerializer _serializer;

        /// <summary>
        /// The serializer is shared with the converters; the container is kept for later use.
        /// </summary>
        public BinaryResultParser(IRawResultSerializer serializer, IUnityContainer container)
        {
            _container = container;
            _serializer = serializer;
        }

        public TestResult ParseTestResult(string filename)
        {
            using (var stream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                using (var reader = new BinaryReader(stream))
                {
                    var result = new TestResult();
                    
                    // UUID is the file name without its extension, as in QtResultParser, and
                    // is not read from the file.
                    result.UUID = Path.GetFileNameWithoutExtension(filename);
                    // Assigning the reader redirects all subsequent serializer reads to this file.
                    _serializer.Reader = reader;
                    return result;
                }
            }
        }
    }
}
