using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.DataAccess
{
    /// <summary>
    ///     The IReadWriteAccessService provides functions for accessing MaDa specific data.
    /// </summary>
    public interface IReadWriteAccessService
    {
        #region Properties

        /// <summary>
        /// True between BeginSave and EndSave.
        /// </summary>
        bool IsSaving { get; }

        #endregion

        /// <summary>
        /// Opens a save, during which Save calls are collected; Commit and EndSave close it.
        /// </summary>
        void BeginSave();

        /// <summary>
        /// Returns whether the collected changes were committed.
        /// </summary>
        bool Commit();

        /// <summary>
        ///     Sets a given IPropertyDescription to a defined value.
        /// </summary>
        /// <param name="description">The IPropertyDescription to change.</param>
        /// <param name="newValue">The new value.</param>
        void Save(IPropertyDescription description, object newValue);

        /// <summary>
        ///     Sets a given IPropertiesNode to a defined value.
        /// </summary>
        /// <param name="node">The IPropertiesNode to change.</param>
        /// <param name="newValue">The new value.</param>
        void Save(IPropertiesNode node, object newValue);

        /// <summary>
        ///     Saves a given property value.
        /// </summary>
        /// <param name="propertyOwner">The property owner whose property value should change.</param>
        /// <param name="propertyName">The name of the property to change.</param>
        /// <param name="value">The new value to set.</param>
        void Save(IDomainObject propertyOwner, string propertyName, object value);

        /// <summary>
        /// Reports whether the given property can be written.
        /// </summary>
        bool IsWriteable(IDomainObject property);

        void EndSave();
    }
}
