/*
 * Declares a connection between two channels by source and sink channel index, with enabled and
 * user-defined flags.
 */
namespace BelneVel.Atoms.Device
{
    using System.ComponentModel;
    using Syritia.ObjectStore.DomainObjects;

    public interface IInterfaceConnection : IDomainObjectConnection, INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        int SourceChannelIndex { get; set; }

        [Persistent]
        int SinkChannelIndex { get; set; }

        [Persistent]
        bool IsEnabled { get; set; }

        /// <summary>
        /// DefaultValue(true) tells designers and serializers the default value; it does not set
        /// the property itself.
        /// </summary>
        [Persistent, DefaultValue(true)]
        bool IsUserDefined { get; set; }
    }
}
