/*
 * Declares a field bus device type by vendor id, product code, revision, node kind and bus
 * category. It can own a nested parent description of the same type.
 */
namespace BelneVel.Atoms.Device
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Syritia.ObjectStore.DomainObjects;

    public interface IFieldBusDescription : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        uint VendorId { get; set; }

        [Persistent]
        string Revision { get; set; }

        /// <summary>
        /// The parent is owned, not referenced: it is a nested object of the same type, so
        /// descriptions can form a chain upward.
        /// </summary>
        [Composition(0, 1)]
        IFieldBusDescription ParentDevice { get; set;}

        [Persistent]
        FieldBusNodeType NodeType { get; set; }

        [Persistent]
        uint ProductCode { get; set; }

        /// <summary>
        /// BusCategoryValue and BusCategoryName are stored side by side, and both are read-only in
        /// property grids.
        /// </summary>
        [Persistent, ReadOnly(true)]
        Guid BusCategoryValue { get; set; }

        [Persistent, ReadOnly(true)]
        string BusCategoryName { get; set; }
    }
}
