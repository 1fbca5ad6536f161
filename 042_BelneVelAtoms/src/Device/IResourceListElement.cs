/*
 * Declares one item of a resource list: its target index and whether it may be moved or deleted,
 * all persisted.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;

    public interface IResourceListElement : INamedDomainObject, IDomainObject, System.ComponentModel.INotifyPropertyChanged
    {
        [Persistent]
        int TargetIndex { get; set; }
        [Persistent]
        bool Movable { get; set; }
        [Persistent]
        bool Deletable { get; set; }
    }
}
