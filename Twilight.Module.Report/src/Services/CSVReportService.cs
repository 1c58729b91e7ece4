/*
 * Collects CSV page objects and writes them, in insertion order, into one file. Clear, InsertPage
 * and RemovePage return the service so calls can be chained.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Twilight.Module.Report.Documents;

namespace Twilight.Module.Report.Services
{
    public class CSVReportService : ICSVReportService
    {
        private List<ICSVPage> _reportContents = new List<ICSVPage>();

        public ICSVReportService Clear()
        {
            _reportContents.Clear();
            return this;
        }

        public bool GenerateAndSave(string filename)
        {
            // Overwrites any existing file and writes UTF-8. The method returns false only when
            // Close fails; errors from opening the file or from a page propagate.
            var stream = new StreamWriter(filename, false, Encoding.UTF8) { AutoFlush = true };
            foreach (var content in _reportContents)
            {
                content.CreateContent(stream);
            }
            try
            {
                stream.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        public ICSVReportService InsertPage(ICSVPage content)
        {
            _reportContents.Add(content);
            return this;
        }

        public ICSVReportService RemovePage(ICSVPage content)
        {
            _reportContents.Remove(content);
            return this;
        }
    }
}
