/*
 * Contract holding a fiber connector's name and manufacturer as read-write strings.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxConnector
    {
        string Name { get; set; }
        string Manufacturer { get; set; }
    }
}
