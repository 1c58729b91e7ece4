/*
 * Levels of the IHierarchy tree, numbered from Root at 0 through Label at 7.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum HierarchyLevel
    { 
        Root = 0,
        Project = 1,
        Building = 2,
        Floor = 3,
        Room = 4,
        Rack = 5,
        Panel = 6,
        Label = 7
    }
}
