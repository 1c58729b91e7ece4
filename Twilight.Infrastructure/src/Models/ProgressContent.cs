namespace Twilight.Infrastructure.Models
{
    /// <summary>
    /// Payload of UpdateLoadingDialogEvent: Progress steps done out of MaxValue.
    /// </summary>
    public class ProgressContent
    {
        public int Progress { get; set; }
        public int MaxValue { get; set; }
    }
}
