/*
 * Base for stored rows, giving each an auto-incremented SQLite primary key Id.
 */
using SQLite;

namespace GALRILOR.TestPro.DatabaseManagement.TPP.Models
{
    public class EntityBase
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
