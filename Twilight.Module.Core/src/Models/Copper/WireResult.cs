/*
 * Stores one wire's label and fault distances for a WiremapResult as a SQLite row, with its
 * ConnectingWires integer list packed into a byte-array column.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using Twilight.Infrastructure.Serializers;
using Twilight.Module.Core.Models.NetworkTest;

namespace Twilight.Module.Core.Models.Copper
{
    public class WireResult
    {
        private IntSerializer _intSerializer = new IntSerializer();
        /// <summary>
        /// Assigning an empty list runs the serializer at once, so the blob is set from the start.
        /// </summary>
        public WireResult()
        {
            ConnectingWires = new List<int>();
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(WiremapResult))]
        public int WiremapResultId { get; set; }

        [MaxLength(1)]
        public string Label { get; set; }

        public double LocalFaultDistance { get; set; }

        public double RemoteFaultDistance { get; set; }

        /// <summary>
        /// Each read deserializes the blob, so edits to the returned list are lost unless the list
        /// is assigned back.
        /// </summary>
        [Ignore]
        public List<int> ConnectingWires 
        {
            get
            {
                return this._intSerializer.Deserialize(ConnectingWiresBlobbed);
            }
            set
            {
                this.ConnectingWiresBlobbed = this._intSerializer.Serialize(value);
            }
        }

        public byte[] ConnectingWiresBlobbed { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public WiremapResult WiremapResult { get; set; }
    }
}
