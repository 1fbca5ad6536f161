/*
 * Declares one named dependency by identifier and type string, with a persisted flag and an owned
 * list of versions, each marked as supported or not.
 */
namespace BelneVel.Atoms.Device
{
    using System.ComponentModel;
    using Syritia.ObjectStore.DomainObjects;

    public interface IDependencyDescription : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        string Identifier { get; set; }

        [Persistent]
        string DependencyType { get; set; }

        [Persistent]
        bool IgnoreDependencyInWoVOptionManagement { get; set; }

        [Composition, Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        IDomainObjectList<IDependencyVersion> Versions { get; set; }
    }
}
