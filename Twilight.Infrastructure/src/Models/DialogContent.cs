using System;

namespace Twilight.Infrastructure.Models
{
    /// <summary>
    /// Payload of the Show*DialogEvents. The Is* members are Visibility names ("Visible",
    /// "Hidden") for parts of the message dialog; the Func members run on the dialog's buttons.
    /// </summary>
    public class DialogContent
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string ErrorMessage { get; set; }
        public string IsErrorMessage { get; set; }
        public string Ischeckupdate { get; set; }
        public string Isok { get; set; }
        public string IsOkBtn { get; set; }
        public Action OkFunc { get; set; }
        public Action CancelFunc { get; set; }
        public Action YesFunc { get; set; }
        public Action NoFunc { get; set; }
    }
}
