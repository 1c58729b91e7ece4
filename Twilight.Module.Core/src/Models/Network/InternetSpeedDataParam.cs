/*
 * Stores one name/value pair of an internet speed result as text. It belongs many-to-one to an
 * IspeedData row through IspeedDataId.
 */
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Network
{
    #region InternetSpeedDataParam Class 정의
    public class InternetSpeedDataParam
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(IspeedData))]
        public int IspeedDataId { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public IspeedData IspeedData { get; set; }

        public string InternetSpeedDataParamName { get; set; }
        public string InternetSpeedDataValueName { get; set; }
    }
    #endregion
}
