/*
 * Serializable copper locator result behind ICuLocatorResult, with a locator type, point count,
 * step size, pair count and raw data.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class LocatorResult : Interface.Copper.ICuLocatorResult
    {
        public LocatorResult()
        {

        }

        public LocatorType LocatorType { get; set; }

        public int TotalLocatorPoints { get; set; }

        public float StepSize { get; set; }

        /// <summary>
        /// This is a jagged array, so each row may have its own length; it stays null until set.
        /// </summary>
        public float[][] Data { get; set; }

        public short NoPairs { get; set; }
    }
}
