/*
 * Declares the Prism events that open and close each kind of dialog. Each dialog's Show event has
 * a Hide partner, and the loading dialog also takes progress updates.
 */
using Prism.Events;
using Twilight.Infrastructure.Models;

namespace Twilight.Infrastructure.Events
{
    /// <summary>Shows the loading dialog with this message.</summary>
    public class ShowLoadingDialogEvent : PubSubEvent<string> { }

    /// <summary>Moves the loading dialog's progress bar.</summary>
    public class UpdateLoadingDialogEvent : PubSubEvent<ProgressContent> { }

    /// <summary>
    /// Closes the loading dialog that ShowLoadingDialogEvent opened, and carries no payload.
    /// </summary>
    public class HideLoadingDialogEvent : PubSubEvent { }

    public class ShowMessageDialogEvent : PubSubEvent<DialogContent> { }

    public class HideMessageDialogEvent : PubSubEvent { }

    public class ShowConfirmationDialogEvent : PubSubEvent<DialogContent> { }

    public class HideConfirmationDialogEvent : PubSubEvent { }

    public class ShowYesNoCancelDialogEvent : PubSubEvent<DialogContent> { }

    public class HideYesNoCancelDialogEvent : PubSubEvent { }

    public class ShowCopyLogsDialogEvent : PubSubEvent<DialogContent> { }

    public class HideCopyLogsDialogEvent : PubSubEvent { }
}
