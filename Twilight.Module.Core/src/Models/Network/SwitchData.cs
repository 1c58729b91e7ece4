/*
 * Groups the switch test results of a network test. It is linked one-to-one to NwTestResult and
 * owns a cascading list of name/value parameter rows, along with a verdict and an enable flag.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Models.Network
{
    #region SwitchData Class 정의
    public class SwitchData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SwitchDataParam> SwitchDataParams { get; set; }

        public ResultType ResultType { get; set; }
        public bool Enable { get; set; }
        /// <summary>
        /// This count is a plain column. It is not computed from SwitchDataParams here, so the two
        /// must be kept in step by the code that fills them.
        /// </summary>
        public int ParamCount { get; set; }
    }
    #endregion
}
