/*
 * Declares a contract for a clearance value, stored as a float, that can be read and written.
 */
namespace Apex.WorldGeometry
{
    public interface IHaveClearance
    {
        float clearance { get; set; }
    }
}
