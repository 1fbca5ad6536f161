/*
 * Declares an external file by its archive folder path and a persisted manifest object.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;

    public interface IExternalFile : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Displayed read-only in property grids, while the setter stays available to code.
        /// </summary>
        [Persistent, ReadOnly(true)]
        string ArchiveFolderPath { get; set; }

        [Persistent]
        ExternalFileManifest Manifest { get; set; }
    }
}
