/*
 * Groups the internet speed results of a network test. It is linked one-to-one to NwTestResult and
 * owns a cascading list of name/value parameter rows, along with a verdict and an enable flag.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Models.Network
{
    #region IspeedData Class 정의
    public class IspeedData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<InternetSpeedDataParam> InternetSpeedDataParams { get; set; }

        public ResultType ResultType { get; set; }
        public bool Enable { get; set; }
        /// <summary>
        /// This count is a plain column. Nothing here derives it from InternetSpeedDataParams, so
        /// code that fills the list must set the count as well.
        /// </summary>
        public int IspeedDataCount { get; set; }
    }
    #endregion
}
