/*
 * Declares interpreting wiremap data with raw decimals, returning an IWiremapInterpreter.
 */
using Twilight.Infrastructure.Models;

namespace Twilight.Module.Core
{
    public interface IWiremapInterpreter
    {
        IWiremapInterpreter Interpret(WiremapData wiremapData, params decimal[] rawData);
    }
}
