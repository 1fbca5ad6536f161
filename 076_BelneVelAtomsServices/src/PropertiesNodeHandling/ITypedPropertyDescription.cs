using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.PropertiesNodeHandling
{
    /// <summary>
    /// Typed view of a property description. T is the value type, and access rights and metadata
    /// are live domain object lists rather than copies.
    /// </summary>
    public interface ITypedPropertyDescription<T>
    {
        /// <summary>
        /// Gets or sets the property description.
        /// </summary>
        /// <value>
        /// takes a <see cref="IPropertyDescription"/>.
        /// </value>
        IPropertyDescription PropertyDescription { get; set; }

        /// <summary>
        /// Gets the access rights.
        /// </summary>
        /// <value>
        /// takes a collection of <see cref="IAccessRight"/>.
        /// </value>
        IDomainObjectList<IAccessRight> AccessRights { get; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// takes a string with the desciption.
        /// </value>
        string Description { get; set; }

        /// <summary>
        /// Gets the meta data.
        /// </summary>
        /// <value>
        /// takes a collection of <see cref="IPropertyDescription"/>.
        /// </value>
        IDomainObjectList<IPropertyDescription> MetaData { get; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>
        /// takes a string with the unit.
        /// </value>
        string Unit { get; set; }

        /// <summary>
        /// Gets or sets the combination of value.
        /// </summary>
        /// <value>
        /// Can take any combination of values.
        /// </value>
        T Value { get; set; }
    }
}
