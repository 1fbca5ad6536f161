/*
 * Declares a list of controller resources through name and display patterns, a maximum count and
 * the index of the last predefined item, and it owns the items. IDeviceController.Resources holds
 * these lists.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using BelneVel.Atoms.Kinematic;

    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public interface IResourceListDescription : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        string TargetNamePattern { get; set; }
        [Persistent]
        string DisplayNamePattern { get; set; }
        [Persistent]
        int MaxCount { get; set; }
        [Persistent]
        int LastIndexOfPredefined { get; set; }

        [Composition]
        IDomainObjectList<IResourceListElement> Items { get; }
    }
}
