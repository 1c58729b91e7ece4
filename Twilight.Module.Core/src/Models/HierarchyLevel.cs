/*
 * Depth of a hierarchy node, from Root at 0 to Devices at 8, one step per level.
 */
namespace Twilight.Module.Core.Models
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
        Label = 7,
        Devices = 8
    }
}
