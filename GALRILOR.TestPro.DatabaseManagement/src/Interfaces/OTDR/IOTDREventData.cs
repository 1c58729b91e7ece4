/*
 * Contract wrapping the list of OTDR events for one trace.
 */
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR
{
    public interface IOTDREventData
    {
        List<IOTDREvent> IEvents { get; set; }
    }
}
