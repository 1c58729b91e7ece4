/*
 * Records which limit set a Cu test used, by name, standard and file path. CuTestResultId links
 * the row one-to-one to its test, and cascading loads it with that test.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Copper
{
    #region CopperLimit Class 정의
    public class CopperLimit
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(CuTestResult))]
        public int CuTestResultId { get; set; }
        public string Name { get; set; }
        public string Standard { get; set; }
        public string Filepath { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CuTestResult CuTestResult { get; set; }
    }
    #endregion
}
