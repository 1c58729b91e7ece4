/*
 * Stores one name/value pair of switch test output as text. It belongs many-to-one to a SwitchData
 * row through SwitchDataId.
 */
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Network
{
    #region SwitchDataParam Class 정의
    public class SwitchDataParam
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(SwitchData))]
        public int SwitchDataId { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public SwitchData SwitchData { get; set; }

        public string SwitchDataParamName { get; set; }
        public string SwitchDataValueName { get; set; }
    }
    #endregion
}
