/*
 * Contract for a SOR block that loads from a reader, saves to a writer and reports its size.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.SOR.Models
{
    public interface ISORSerializer
    {
        SORError Load(ISORDataReader reader);
        SORError Save(ISORDataWriter writer);
        int GetSize();
    }
}
