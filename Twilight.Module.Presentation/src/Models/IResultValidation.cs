using Twilight.Module.Core.Models;

namespace Twilight.Module.Presentation.Models
{
    /// <summary>
    /// A result row whose Margin (Limit - Data) and Result are filled in by the view models.
    /// </summary>
    public interface IResultValidation
    {
        double? Data { get; set; }

        double? Limit { get; set; }

        double? Margin { get; set; }

        ResultType Result { get; set; }
    }
}
