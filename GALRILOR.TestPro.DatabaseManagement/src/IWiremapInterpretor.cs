/*
 * Contract for interpreting raw ints into a WiremapData, returning the interpreter so calls can be
 * chained.
 */
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.DTOs;

namespace GALRILOR.TestPro.DatabaseManagement
{
    public interface IWiremapInterpretor
    {
        /// <summary>
        /// Because of params, callers may pass an array or separate ints.
        /// </summary>
        IWiremapInterpretor Interpret(WiremapData wiremapData, params int[] rawData);
    }
}
