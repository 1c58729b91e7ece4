// Stand-in for the extension methods of SQLiteNetExtensions (SQLiteNetExtensions.Extensions),
// which no package registry serves: reading, inserting, updating and deleting objects together
// with the related objects that the attributes in Attributes.cs describe, through sqlite-net.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        /// <summary>Loads every relationship of the element; recursive also follows CascadeRead ones.</summary>
        public static void GetChildren<T>(this SQLiteConnection conn, T element, bool recursive = false)
        {
            var loaded = new Dictionary<Tuple<Type, object>, object>();
            Relations.Remember(conn, element, loaded);
            Relations.LoadAll(conn, element, recursive, loaded);
        }

        /// <summary>Loads the relationship held by the named property.</summary>
        public static void GetChild<T>(this SQLiteConnection conn, T element, string relationshipProperty, bool recursive = false)
        {
            var loaded = new Dictionary<Tuple<Type, object>, object>();
            Relations.Remember(conn, element, loaded);
            var relation = Relations.Of(element.GetType()).First(r => r.Property.Name == relationshipProperty);
            Relations.Load(conn, element, relation, recursive, loaded);
        }

        /// <summary>Reads the rows matching the filter, each with its relationships loaded.</summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            var query = conn.Table<T>();
            if (filter != null)
                query = query.Where(filter);
            var elements = query.ToList();

            var loaded = new Dictionary<Tuple<Type, object>, object>();
            foreach (var element in elements)
                Relations.Remember(conn, element, loaded);
            foreach (var element in elements)
                Relations.LoadAll(conn, element, recursive, loaded);
            return elements;
        }
    }

    public static class WriteOperations
    {
        /// <summary>
        /// Inserts each element; recursive also inserts the objects of its CascadeInsert
        /// relationships, each object once. The keys are then set from the related objects.
        /// </summary>
        public static void InsertAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var inserted = new HashSet<object>(ReferenceComparer.Instance);
            conn.RunInTransaction(() =>
            {
                foreach (var element in elements.Cast<object>().ToList())
                    Insert(conn, element, recursive, inserted);
            });
        }

        /// <summary>
        /// Stores the element with its keys taken from its loaded ManyToOne/OneToOne objects, and
        /// points the keys of its OneToMany and inverse OneToOne objects at it. Not recursive.
        /// </summary>
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            conn.RunInTransaction(() => Relations.UpdateKeys(conn, element));
        }

        /// <summary>Deletes the element; recursive also deletes the loaded objects of its CascadeDelete relationships.</summary>
        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            var deleted = new HashSet<object>(ReferenceComparer.Instance);
            conn.RunInTransaction(() => Delete(conn, element, recursive, deleted));
        }

        private static void Insert(SQLiteConnection conn, object element, bool recursive, HashSet<object> inserted)
        {
            if (!inserted.Add(element))
                return;

            conn.Insert(element);
            if (recursive)
            {
                foreach (var relation in Relations.Of(element.GetType()).Where(r => r.Cascades(CascadeOperation.CascadeInsert)))
                    foreach (var child in relation.Values(element))
                        Insert(conn, child, true, inserted);
            }
            Relations.UpdateKeys(conn, element);
        }

        private static void Delete(SQLiteConnection conn, object element, bool recursive, HashSet<object> deleted)
        {
            if (!deleted.Add(element))
                return;

            conn.Delete(element);
            if (recursive)
            {
                foreach (var relation in Relations.Of(element.GetType()).Where(r => r.Cascades(CascadeOperation.CascadeDelete)))
                    foreach (var child in relation.Values(element))
                        Delete(conn, child, true, deleted);
            }
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }

    /// <summary>
    /// One relationship property, with the key property that joins it: on the declaring type
    /// (ManyToOne, and OneToOne where the declaring type holds the key) or on the related type.
    /// </summary>
    internal class Relations
    {
        private static readonly ConcurrentDictionary<Type, Relations[]> Cache = new ConcurrentDictionary<Type, Relations[]>();

        public Type Owner;
        public PropertyInfo Property;
        public RelationshipAttribute Attribute;
        public Type Target;
        public bool IsList;
        public PropertyInfo ForeignKey;
        public bool KeyOnOwner;
        public PropertyInfo Inverse;

        public bool Cascades(CascadeOperation operation) => ForeignKey != null && (Attribute.CascadeOperations & operation) == operation;

        public IEnumerable<object> Values(object element)
        {
            var value = Property.GetValue(element);
            if (value == null)
                return Enumerable.Empty<object>();
            return IsList ? ((IEnumerable)value).Cast<object>().Where(v => v != null).ToList() : new[] { value };
        }

        public static Relations[] Of(Type type) => Cache.GetOrAdd(type, t =>
        {
            var relations = t.GetProperties().Select(p => Describe(p, t)).Where(r => r != null).ToArray();
            foreach (var relation in relations.Where(r => r.ForeignKey != null))
                relation.Inverse = FindInverse(relation);
            return relations;
        });

        private static Relations Describe(PropertyInfo property, Type owner)
        {
            var attribute = property.GetCustomAttribute<RelationshipAttribute>(true);
            if (attribute == null)
                return null;

            var relation = new Relations { Owner = owner, Property = property, Attribute = attribute, Target = property.PropertyType };
            if (attribute is OneToManyAttribute)
            {
                relation.IsList = true;
                relation.Target = property.PropertyType.IsArray ? property.PropertyType.GetElementType() : property.PropertyType.GetGenericArguments()[0];
            }

            Type target = relation.Target;
            string explicitKey = attribute.ForeignKey;
            if (explicitKey == null && attribute.InverseProperty != null)
                explicitKey = target.GetProperty(attribute.InverseProperty)?.GetCustomAttribute<RelationshipAttribute>(true)?.ForeignKey;

            if (attribute is ManyToOneAttribute)
            {
                relation.KeyOnOwner = true;
                relation.ForeignKey = FindKey(owner, target, attribute.ForeignKey, property.Name + "Id", target.Name + "Id");
            }
            else if (attribute is OneToManyAttribute)
            {
                relation.ForeignKey = FindKey(target, owner, explicitKey, owner.Name + "Id", attribute.InverseProperty + "Id");
            }
            else
            {
                // OneToOne: the key sits on whichever side has a key to the other, looked up
                // first by the type each key names and then by name.
                var ownerKey = attribute.ForeignKey != null ? owner.GetProperty(attribute.ForeignKey) : FindKey(owner, target, null);
                var targetKey = attribute.ForeignKey != null ? target.GetProperty(attribute.ForeignKey) : FindKey(target, owner, null);
                if (ownerKey == null && targetKey == null)
                {
                    ownerKey = FindKey(owner, null, null, property.Name + "Id", target.Name + "Id");
                    targetKey = FindKey(target, null, null, owner.Name + "Id");
                }
                relation.KeyOnOwner = ownerKey != null;
                relation.ForeignKey = ownerKey ?? targetKey;
            }
            return relation;
        }

        /// <summary>
        /// The key property of holder: the one named explicitly, else the first whose ForeignKey
        /// attribute names pointsTo, else the first ForeignKey property having one of the names.
        /// </summary>
        private static PropertyInfo FindKey(Type holder, Type pointsTo, string explicitName, params string[] names)
        {
            if (explicitName != null)
                return holder.GetProperty(explicitName);

            var keys = holder.GetProperties().Where(p => p.GetCustomAttribute<ForeignKeyAttribute>(true) != null).ToList();
            return keys.FirstOrDefault(p => pointsTo != null && p.GetCustomAttribute<ForeignKeyAttribute>(true).ForeignType == pointsTo)
                ?? keys.FirstOrDefault(p => names.Contains(p.Name));
        }

        /// <summary>The single-object property of the related type joined by the same key, if any.</summary>
        private static PropertyInfo FindInverse(Relations relation)
        {
            if (relation.Attribute.InverseProperty != null)
            {
                var named = relation.Target.GetProperty(relation.Attribute.InverseProperty);
                return named != null && named.PropertyType == relation.Owner ? named : null;
            }

            foreach (var candidate in relation.Target.GetProperties())
            {
                if (candidate == relation.Property || candidate.PropertyType != relation.Owner)
                    continue;
                var other = Describe(candidate, relation.Target);
                if (other != null && other.ForeignKey != null && other.KeyOnOwner != relation.KeyOnOwner
                    && other.ForeignKey.Name == relation.ForeignKey.Name)
                    return candidate;
            }
            return null;
        }

        private static object PrimaryKey(SQLiteConnection conn, object element) => conn.GetMapping(element.GetType()).PK.GetValue(element);

        public static void Remember(SQLiteConnection conn, object element, Dictionary<Tuple<Type, object>, object> loaded)
        {
            loaded[Tuple.Create(element.GetType(), PrimaryKey(conn, element))] = element;
        }

        public static void LoadAll(SQLiteConnection conn, object element, bool recursive, Dictionary<Tuple<Type, object>, object> loaded)
        {
            foreach (var relation in Of(element.GetType()))
                Load(conn, element, relation, recursive, loaded);
        }

        /// <summary>
        /// Reads the related rows, reusing objects already read in this call, and sets the
        /// property and the inverse property of each related object. Recursive goes on into the
        /// newly read objects of a CascadeRead relationship.
        /// </summary>
        public static void Load(SQLiteConnection conn, object element, Relations relation, bool recursive, Dictionary<Tuple<Type, object>, object> loaded)
        {
            if (relation.ForeignKey == null)
                return;

            var mapping = conn.GetMapping(relation.Target);
            List<object> rows;
            if (relation.KeyOnOwner)
            {
                var row = conn.Find(relation.ForeignKey.GetValue(element), mapping);
                rows = row == null ? new List<object>() : new List<object> { row };
            }
            else
            {
                var column = mapping.FindColumnWithPropertyName(relation.ForeignKey.Name).Name;
                rows = conn.Query(mapping, $"select * from \"{mapping.TableName}\" where \"{column}\" = ?", PrimaryKey(conn, element));
            }

            var fresh = new List<object>();
            for (int i = 0; i < rows.Count; i++)
            {
                var key = Tuple.Create(relation.Target, mapping.PK.GetValue(rows[i]));
                if (loaded.TryGetValue(key, out var known))
                    rows[i] = known;
                else
                {
                    loaded[key] = rows[i];
                    fresh.Add(rows[i]);
                }
            }

            if (relation.IsList)
            {
                var list = relation.Property.PropertyType.IsArray
                    ? Array.CreateInstance(relation.Target, rows.Count)
                    : (IList)Activator.CreateInstance(relation.Property.PropertyType.IsInterface ? typeof(List<>).MakeGenericType(relation.Target) : relation.Property.PropertyType);
                for (int i = 0; i < rows.Count; i++)
                {
                    if (list is Array array)
                        array.SetValue(rows[i], i);
                    else
                        list.Add(rows[i]);
                }
                relation.Property.SetValue(element, list);
            }
            else
                relation.Property.SetValue(element, rows.FirstOrDefault());

            if (relation.Inverse != null)
                foreach (var row in rows)
                    relation.Inverse.SetValue(row, element);

            if (recursive && relation.Cascades(CascadeOperation.CascadeRead))
                foreach (var row in fresh)
                    LoadAll(conn, row, true, loaded);
        }

        /// <summary>
        /// Sets the element's own keys from its related objects (where one is set) and stores
        /// it, then points the keys of the objects on the other side at it.
        /// </summary>
        public static void UpdateKeys(SQLiteConnection conn, object element)
        {
            var relations = Of(element.GetType()).Where(r => r.ForeignKey != null).ToList();
            foreach (var relation in relations.Where(r => r.KeyOnOwner))
            {
                var related = relation.Values(element).FirstOrDefault();
                if (related != null)
                    relation.ForeignKey.SetValue(element, PrimaryKey(conn, related));
            }
            conn.Update(element);

            var key = PrimaryKey(conn, element);
            foreach (var relation in relations.Where(r => !r.KeyOnOwner))
            {
                var mapping = conn.GetMapping(relation.Target);
                var column = mapping.FindColumnWithPropertyName(relation.ForeignKey.Name).Name;
                foreach (var child in relation.Values(element))
                {
                    relation.ForeignKey.SetValue(child, key);
                    conn.Execute($"update \"{mapping.TableName}\" set \"{column}\" = ? where \"{mapping.PK.Name}\" = ?", key, mapping.PK.GetValue(child));
                }
            }
        }
    }
}
