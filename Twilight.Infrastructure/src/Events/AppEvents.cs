using Prism.Events;

namespace Twilight.Infrastructure.Events
{
    /// <summary>The program's command-line arguments, published once at start.</summary>
    public class AppArgsEvent : PubSubEvent<string[]> { }

    /// <summary>Asks for a check for a newer program version.</summary>
    public class CheckForUpdateEvent : PubSubEvent { }

    /// <summary>The length unit setting (metres or feet) changed.</summary>
    public class UnitTypeChangedEvent : PubSubEvent { }

    /// <summary>Asks for the device's archived results to be imported.</summary>
    public class ImportArchivedResultsEvent : PubSubEvent { }

    /// <summary>A project database was opened or created; the payload is its file name.</summary>
    public class DatabaseOpenedEvent : PubSubEvent<string> { }
}
