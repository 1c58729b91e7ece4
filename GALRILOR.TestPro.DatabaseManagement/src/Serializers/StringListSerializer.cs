/*
 * Joins strings with commas and splits on commas, so an element containing a comma comes back as
 * two.
 */
using System;
using System.Linq;

namespace GALRILOR.TestPro.DatabaseManagement.Serializers
{
    public class StringListSerializer
    {
        public string[] Deserialize(string data) => data.Split(',');
        public string Serialize(string[] data) => String.Join(",", data);
    }
}
