/*
 * Mutable copper limit record behind ICuLimit: a named limit with its standard, grade and
 * interface enums, plus a file path string.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class CopperLimit : ICuLimit
    {
        public string Name { get; set; }
        public string Standard { get; set; }
        public CopperLimitGrade LimitGrade { get; set; }
        public CopperLimitInterface LimitInterface { get; set; }
        public string Filepath { get; set; }
    }
}
