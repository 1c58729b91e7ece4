/*
 * Splits a revision into decimal digits: 200 gives 2, 0, 0 and 123 gives 1, 2, 3. Major keeps
 * everything above the tens, so 1234 has Major 12.
 */
using System;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public class RevisionNo
    {
        public RevisionNo(UInt16 revisionNo)
        {
            Revision = revisionNo;
            LeastSignificant = (UInt16)(revisionNo % 10);
            Minor = (UInt16)((revisionNo / 10) % 10);
            Major = (UInt16)(revisionNo / 100);
        }

        public UInt16 Major { get; private set; }
        public UInt16 Minor { get; private set; }
        public UInt16 LeastSignificant { get; private set; }
        public UInt16 Revision { get; private set; }
    }
}
