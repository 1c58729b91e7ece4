using Twilight.Module.Core.Models;

namespace Twilight.Module.Presentation.Models
{
    /// <summary>
    /// A worst value or worst margin row of a copper report table, with the pair it belongs to.
    /// </summary>
    public class CuRFMarginData
    {
        public string Pair { get; set; }

        public double? Freq { get; set; }

        public double? Value { get; set; }

        public double? Limit { get; set; }

        public double? Margin { get; set; }

        public ResultType Result { get; set; }
    }
}
