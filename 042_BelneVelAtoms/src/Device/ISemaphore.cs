/*
 * Named domain object for a semaphore among device controllers. It holds one associated master, a
 * priority list of controllers and a persisted nullable sequence value.
 */
using Syritia.ObjectStore.DomainObjects;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace BelneVel.Atoms.Device
{
    public interface ISemaphore : INamedDomainObject
    {
        [Association()]
        IDeviceController Master { get; set; }

        [Association(), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDeviceController> PriorityList { get; }

        /// <summary>
        /// Nullable, so a semaphore can hold no stored sequence value at all.
        /// </summary>
        [Persistent()]
        int? SequenceValue { get; set; }

        [KeepImplementation()]
        int SequenceNumber { get; set; }
    }
}
