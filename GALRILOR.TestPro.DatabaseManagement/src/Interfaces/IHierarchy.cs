/*
 * Tree node with read-only Id and ParentId, a name, a HierarchyLevel and a child list that has no
 * setter but can still be modified.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IHierarchy
    {
        int Id { get; }
        int ParentId { get; }
        string Name { get; set; }
        HierarchyLevel Level { get; set; }
        List<IHierarchy> IChildren { get; }
    }
}
