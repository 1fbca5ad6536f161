namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using System.Resources;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// A thinwrapper to make resource access mockable.
    /// </summary>
    /// <seealso cref="BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IResourceManagerWrapper" />
    public class ResourceManagerWrapper : IResourceManagerWrapper
    {
        private readonly ResourceManager resourceManager;

        /// <summary>Initializes a new instance of the <see cref="ResourceManagerWrapper" /> class.</summary>
        /// <param name="resourceManager">the resource manager.</param>
        public ResourceManagerWrapper(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        /// <summary>Gets the object.</summary>
        /// <param name="resourceKey">The resource key.</param>
        /// <returns>
        /// the resourced object
        /// </returns>
        public object GetObject(string resourceKey)
        {
            // Forwards to ResourceManager.GetObject using the current UI culture.
            return this.resourceManager.GetObject(resourceKey);
        }
    }
}
