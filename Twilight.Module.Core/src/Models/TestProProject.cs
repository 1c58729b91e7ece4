/*
 * Stores a named project with its database version and creation time. Its test results cascade on
 * every operation, and Name is limited to 50 characters.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;

namespace Twilight.Module.Core.Models
{
    public class TestProProject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DatabaseVersion Version { get; set; }
        
        [MaxLength(50)]
        public string Name { get; set; }
        public DateTime CreatedOn { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<TestResult> TestResults { get; set; }
    }
}
