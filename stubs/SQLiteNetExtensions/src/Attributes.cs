// Stand-in for the relationship attributes of SQLiteNetExtensions (SQLiteNetExtensions.Attributes),
// which no package registry serves. The relationship attributes derive from sqlite-net's Ignore
// attribute, so sqlite-net maps no column for the properties they mark.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>Which operations on an object also reach the objects of a relationship.</summary>
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    /// <summary>
    /// Marks a property holding related objects. ForeignKey names the key property where the
    /// type has more than one key to the same type; InverseProperty names the property of the
    /// related type that points back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        protected RelationshipAttribute(string foreignKey, string inverseProperty)
        {
            ForeignKey = foreignKey;
            InverseProperty = inverseProperty;
        }

        public string ForeignKey { get; }

        public string InverseProperty { get; }

        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>A list of objects whose key points to this one.</summary>
    public class OneToManyAttribute : RelationshipAttribute
    {
        public OneToManyAttribute(string foreignKey = null, string inverseProperty = null) : base(foreignKey, inverseProperty) { }
    }

    /// <summary>One object that a key of this one points to.</summary>
    public class ManyToOneAttribute : RelationshipAttribute
    {
        public ManyToOneAttribute(string foreignKey = null, string inverseProperty = null) : base(foreignKey, inverseProperty) { }
    }

    /// <summary>One object, with the key on either side.</summary>
    public class OneToOneAttribute : RelationshipAttribute
    {
        public OneToOneAttribute(string foreignKey = null, string inverseProperty = null) : base(foreignKey, inverseProperty) { }
    }

    /// <summary>A column holding the primary key of a row of ForeignType. The column is indexed.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }
}
