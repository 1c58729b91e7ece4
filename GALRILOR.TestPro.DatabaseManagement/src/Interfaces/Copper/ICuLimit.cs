/*
 * Copper limit with a name, standard, file path, grade and interface. ICuTestSettings carries the
 * same grade, interface, name and standard inline.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuLimit
    {
        string Name { get; set; }
        string Standard { get; set; }
        string Filepath { get; set; }
        CopperLimitGrade LimitGrade { get; set; }
        CopperLimitInterface LimitInterface { get; set; }
    }
}
