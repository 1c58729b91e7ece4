using Prism.Events;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Models;

namespace Twilight.Infrastructure.Services
{
    /// <summary>
    /// Shows its dialogs through the dialog events, which the dialog host of the program turns into
    /// dialogs.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly IEventAggregator _event;

        public DialogService(IEventAggregator @event)
        {
            _event = @event;
        }

        public void ShowErrorMessageBox(string title, string message)
        {
            _event.GetEvent<ShowMessageDialogEvent>().Publish(new DialogContent
            {
                Title = title,
                Message = message,
                Ischeckupdate = "Hidden",
                IsErrorMessage = "Hidden",
                IsOkBtn = "Visible",
                Isok = "Hidden"
            });
        }
    }
}
