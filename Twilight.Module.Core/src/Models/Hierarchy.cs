/*
 * Self-referencing tree of named, levelled nodes stored in SQLite. ParentId links each node to its
 * parent, and the Children and Parent relations name each other as inverses, so both sides load
 * and save together.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace Twilight.Module.Core.Models
{
    public class Hierarchy
    {
        /// <summary>
        /// A new node starts with empty, non-null Children and TestResults lists.
        /// </summary>
        public Hierarchy()
        {
            Children = new List<Hierarchy>();
            TestResults = new List<TestResult>();
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(Hierarchy))]
        public int ParentId { get; set; }

        public string Name { get; set; }
        public HierarchyLevel Level { get; set; }

        /// <summary>
        /// Results are only read through this relation, so saving or deleting a node does not
        /// cascade to them.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead)]
        public List<TestResult> TestResults { get; set; }

        [OneToMany(null, "Parent", CascadeOperations = CascadeOperation.All)]
        public List<Hierarchy> Children { get; set; }

        [ManyToOne(null, "Children", CascadeOperations = CascadeOperation.All)]
        public Hierarchy Parent { get; set; }
    }
}
