/*
 * Declares a profile for one device parameter: it references the target parameter description,
 * owns its profile nodes and is owned by an IPath.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Path;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IParameterProfile : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Association(1, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IParameterDescription Target { get; set; }
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IProfileNode> ProfileNodes { get; }
        /// <summary>
        /// Read-only back-reference to the owning path; the profile is not stored here as a
        /// separate link.
        /// </summary>
        [Composition(CompositionRole.Composite)]
        IPath Path { get; }
    }
}
