/*
 * Turns WiremapData into a string drawing, shaped by a DrawWireType and by the isT568A,
 * is1000BaseT and showDTF flags.
 */
using Twilight.Infrastructure.Models;
using Twilight.Module.Report.Models;

namespace Twilight.Module.Report.Services
{
    public interface IWiremapDrawing
    {
        string GetWiremapDrawing(WiremapData wiremapData, bool isT568A, bool is1000BaseT, DrawWireType drawType, bool showDTF);
    }
}
