/*
 * Lists the persisted product identity strings that controllers, controller components and active
 * devices share by inheriting this interface.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;

    public interface IProductData
    {
        [Persistent]
        string SerialNumber { get; set; }
        [Persistent]
        string ProductName { get; set; }
        [Persistent]
        string ProductRevision { get; set; }
        [Persistent]
        string MaterialNumber { get; set; }
        [Persistent]
        string Vendor { get; set; }
    }
}
