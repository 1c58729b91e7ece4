/*
 * A minimal IFxConnector implementation that holds a connector's name and manufacturer as settable
 * strings.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber;

namespace Twilight.Module.Database.Models
{
    class FxConnectorImp : IFxConnector
    {
        public string Name { get; set; }
        public string Manufacturer { get; set; }
    }
}
