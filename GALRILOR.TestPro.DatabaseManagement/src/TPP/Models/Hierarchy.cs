/*
 * A stored tree node with a name and level, linked to its parent through an indexed ParentId.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using SQLite;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.TPP.Models
{
    public class Hierarchy : EntityBase, IHierarchy
    {
        [Indexed]
        public int ParentId { get; set; }

        public string Name { get; set; }
        public HierarchyLevel Level { get; set; }

        /// <summary>
        /// Excluded from the table, so it is null when a row is read back.
        /// </summary>
        [Ignore]
        public List<IHierarchy> IChildren { get; set; }
    }

}
