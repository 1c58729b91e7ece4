using Twilight.Module.Core.Models;

namespace Twilight.Module.Presentation.Models
{
    /// <summary>
    /// A worst-margin point of one curve of an RF plot: frequency, value, limit and margin there.
    /// </summary>
    public class CuRFWorstMargin : IResultValidation
    {
        public string Name { get; set; }

        public double? Freq { get; set; }

        public double? Data { get; set; }

        public double? Limit { get; set; }

        public double? Margin { get; set; }

        public ResultType Result { get; set; }
    }
}
