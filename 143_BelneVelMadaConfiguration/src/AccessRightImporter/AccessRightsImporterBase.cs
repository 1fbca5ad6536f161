using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    /// <summary>
    /// Base class for all access right importers.
    /// </summary>
    internal abstract class AccessRightsImporterBase : IAccessRightImporter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRightsImporterBase"/> class.
        /// </summary>
        /// <param name="accessRightsManager">The access rights manager.</param>
        /// <param name="environmentContext">The environment context.</param>
        /// <param name="importerFactory">The importer factory.</param>
        /// <param name="parametersFactory">The parameters factory.</param>
        /// <param name="propertiesAccessor">The properties accessor.</param>
        protected AccessRightsImporterBase(IAccessRightsManager accessRightsManager, IEnvironmentContext environmentContext, IAccessRightImporterFactory importerFactory,
            IParametersFactory parametersFactory, IPropertiesAccessor propertiesAccessor)
        {
            // All five dependencies are required; a null argument fails here with
            // ArgumentNullException instead of failing later when rights are first set.
            RightsManager = accessRightsManager ?? throw new ArgumentNullException(nameof(accessRightsManager));
            EnvironmentContext = environmentContext ?? throw new ArgumentNullException(nameof(environmentContext));
            ImporterFactory = importerFactory ?? throw new ArgumentNullException(nameof(importerFactory));
            ParametersFactory = parametersFactory ?? throw new ArgumentNullException(nameof(parametersFactory));
            PropertyAccess = propertiesAccessor ?? throw new ArgumentNullException(nameof(propertiesAccessor));
        }

        /// <summary>
        /// Gets the environment context.
        /// </summary>
        protected IEnvironmentContext EnvironmentContext { get; }

        /// <summary>
        /// Gets the importer factory.
        /// </summary>
        protected IAccessRightImporterFactory ImporterFactory { get; }

        /// <summary>
        /// Gets the parameters factory.
        /// </summary>
        protected IParametersFactory ParametersFactory { get; }

        /// <summary>
        /// Gets the property access.
        /// </summary>
        protected IPropertiesAccessor PropertyAccess { get; }

        /// <summary>
        /// Gets the rights manager.
        /// </summary>
        protected IAccessRightsManager RightsManager { get; }

        /// <summary>
        /// Imports the access rights.
        /// </summary>
        public abstract void ImportAccessRights();

        /// <summary>
        /// Determines whether the environment context infos that back to model is in progress.
        /// </summary>
        protected bool IsBackToModel()
        {
            // EnvironmentContext is never null after construction, so the null test only matters
            // if the constructor checks change; KrcBackToModel and WoVBackToModel are the only two
            // write-back states, and any other EnvironmentInfo value returns false.
            return EnvironmentContext != null && (
                       EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel ||
                       EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel);
        }

        /// <summary>
        /// Sets the <see cref="AccessRights"/> for individual the <see cref="KnownTools"/> on the given <see cref="IDomainObject"/>.
        /// </summary>
        /// <param name="domainObject">The <see cref="IDomainObject"/> instance.</param>
        /// <param name="tool">The tool id.</param>
        /// <param name="accessRightsToReset">The access rights of <see cref="AccessRights"/> that should be reset.</param>
        /// <param name="accessRightsToGrant">The access rights of <see cref="AccessRights"/> that should be granted.</param>
        protected void SetAccessRight(IDomainObject domainObject, Guid tool, AccessRights accessRightsToReset, AccessRights accessRightsToGrant)
        {
            // A null domain object is skipped silently rather than rejected, so callers may pass
            // lookups that found nothing.
            if (domainObject != null)
            {
                RightsManager.SetAccessRightsForTool(domainObject, tool, accessRightsToReset, accessRightsToGrant);
            }
        }

        /// <summary>
        /// Sets the <see cref="AccessRights"/> for multiple <see cref="KnownTools"/> on the given <see cref="IDomainObject"/>.
        /// </summary>
        /// <param name="domainObject">The <see cref="IDomainObject"/> instance.</param>
        /// <param name="accessRights">A <see cref="AccessRights"/> set with reset and grant entries.</param>
        protected void SetAccessRights(IDomainObject domainObject, List<AccessRightEntry> accessRights)
        {
            // Same null rule as the single-tool overload: nothing is set and no exception is
            // raised for a missing object.
            if (domainObject != null)
            {
                // The whole list goes to the manager in one call; an empty list, as returned by
                // GetAccessRights for a false condition, passes through and changes nothing as far
                // as this method goes.
                RightsManager.SetAccessRightsForTools(domainObject, accessRights);
            }
        }

        /// <summary>
        /// Sets the <see cref="AccessRights"/> for multiple <see cref="KnownTools"/> on the property node.
        /// </summary>
        /// <typeparam name="T">Kind of object that should be handled from property <see cref="IConfigurationObject"/>.</typeparam>
        /// <param name="property">The configuration property.</param>
        /// <param name="accessRights">A <see cref="AccessRights"/> set with reset and grant entries.</param>
        protected void SetAccessRights<T>(IProperty<T> property, List<AccessRightEntry> accessRights)
        {
            // Only an existing property node gets rights; for a missing one the call does nothing
            // and raises no error, so rights are not applied to a node created later.
            if (property.Exists)
            {
                // The environment context is passed on with the set, so how the rights are applied
                // can depend on the current environment, such as a write-back.
                property.SetAccessRights(EnvironmentContext, accessRights);
            }
        }

        /// <summary>
        /// Sets the <see cref="AccessRights"/> for multiple <see cref="KnownTools"/> on the property node.
        /// </summary>
        /// <typeparam name="T">Kind of object that should be handled form property <see cref="IConfigurationObject"/>.</typeparam>
        /// <param name="property">The configuration property.</param>
        /// <param name="accessRights">A <see cref="AccessRights"/> set with reset and grant entries.</param>
        protected void SetAccessRights<T>(IPropertiesNodeList<T> property, List<AccessRightEntry> accessRights)
        {
            // An empty node list is skipped, so GetListNode is never called for a list with no
            // entries; the cast assumes the returned list node is an IDomainObject and throws
            // InvalidCastException otherwise.
            if (property.Any())
            {
                SetAccessRights(property.GetListNode(), accessRights);
            }
        }

        /// <summary>
        /// Gets the access rights if a condition is <c>true</c>
        /// or otherwise the given empty <see cref="List{AccessRightEntry}"/>.
        /// </summary>
        /// <param name="accessRights">A <see cref="AccessRights"/> set with reset and grant entries.</param>
        /// <param name="condition">The condition to check.</param>
        /// <returns>
        /// A <see cref="List{AccessRightEntry}"/> with the given <see cref="AccessRights"/>, if the condition is <c>true</c>
        /// or otherwise an empty list.
        /// </returns>
        protected static List<AccessRightEntry> GetAccessRights(List<AccessRightEntry> accessRights, bool condition)
        {
            // A new empty list is built on each false call, so a caller may add to it without
            // touching any shared set; for a true call the caller's own list comes back unchanged,
            // not copied.
            return condition ? accessRights : new List<AccessRightEntry>();
        }

        /// <summary>
        /// Gets the access rights depending on a condition.
        /// </summary>
        /// <param name="accessRightsIfTrue">A <see cref="AccessRights"/> set with reset and grant entries that should be returned if the condition is <c>true</c>.</param>
        /// <param name="accessRightsIfFalse">A <see cref="AccessRights"/> set with reset and grant entries that should be returned if the condition is <c>false</c>.</param>
        /// <param name="condition">The condition to check.</param>
        /// <returns>
        /// A <see cref="List{AccessRightEntry}"/> with the given <see cref="AccessRights"/>, 
        /// depending on the given condition.
        /// </returns>
        protected static List<AccessRightEntry> GetAccessRights(List<AccessRightEntry> accessRightsIfTrue, List<AccessRightEntry> accessRightsIfFalse, bool condition)
        {
            // No copy is made either way; the returned reference is exactly one of the two
            // arguments, so a null argument comes back as null.
            return condition ? accessRightsIfTrue : accessRightsIfFalse;
        }
    }
}
