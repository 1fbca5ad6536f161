/*
 * Declares a domain object that holds only a persisted file name.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;

    public interface IRepositoryFile : IDomainObject
    {
        [Persistent]
        string FileName { get; set; }
    }
}
