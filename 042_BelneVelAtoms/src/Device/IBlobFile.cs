/*
 * Holds a file's contents as a persisted string, together with a persisted target path.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;

    public interface IBlobFile : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        string TargetPath { get; set; }
        /// <summary>
        /// ReadOnly(true) locks the contents in property grids, but code can still set them through
        /// the setter.
        /// </summary>
        [Persistent, ReadOnly(true)]
        string Data { get; set; }
    }
}
