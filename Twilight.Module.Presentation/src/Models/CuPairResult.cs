using Twilight.Module.Core.Models;

namespace Twilight.Module.Presentation.Models
{
    /// <summary>
    /// One pair's row (length, delay, resistance...) on the copper result page.
    /// </summary>
    public class CuPairResult : IResultValidation
    {
        public string Name { get; set; }

        public double? Data { get; set; }

        public double? Limit { get; set; }

        public double? Margin { get; set; }

        public ResultType Result { get; set; }
    }
}
