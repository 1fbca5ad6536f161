/*
 * Declares an interface of an active device: a PLC project name plus owned lists of parameter
 * descriptions, command subroutine descriptions and library files.
 */
namespace BelneVel.Atoms.Device
{
    using BelneVel.Atoms.Actions;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Syritia.ObjectStore.DomainObjects;

    public interface IDeviceInterface : INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        string PLCProjectName { get; set; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IParameterDescription> Parameters { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ICommandSubroutineDescription> Commands { get; }

        /// <summary>
        /// Libraries uses IExternalFile for its entries, the same type as the controller's
        /// ExternalFiles.
        /// </summary>
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IExternalFile> Libraries { get; }
    }
}
