using Twilight.Module.Core.Models;

namespace Twilight.Module.Presentation.Models
{
    /// <summary>
    /// One RF measurement's row in the copper summary: its worst margin and worst value.
    /// </summary>
    public class CuSummaryWorstMargin
    {
        public string Name { get; set; }

        public ResultType Result { get; set; }

        public double? Margin { get; set; }

        public double? Value { get; set; }
    }
}
