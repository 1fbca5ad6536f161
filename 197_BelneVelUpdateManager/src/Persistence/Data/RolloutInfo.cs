/*
 * Holds the settings of one rollout as read from its info file, keyed by a required id that cannot
 * change after construction while the other values stay settable.
 */
namespace BelneVel.UpdateManager.Persistence.Data
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Update.ClientUtils;
    using JetBrains.Annotations;

    /// <summary>
    /// The debugger shows an instance as its name followed by the id in brackets.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [DebuggerDisplay("{Name} [{Id}]")]
    public class RolloutInfo
    {
        public RolloutInfo([NotNull] string id)
        {
            // Empty and whitespace-only ids are rejected just like null, all with
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentNullException(nameof(id));
            }

            Id = id;
        }

        public BundleInfo BundleInfo { get; set; }

        /// <summary>
        /// Gets or sets if this configuration contains user credentials for authentication
        /// </summary>
        public bool ContainsCredentials { get; set; }
        
        public string Id { get; }

        public string Name { get; set; }

        public PackageProvisionMethod PackageProvisioningMethod { get; set; }

        public int MaximumDegreeOfParallelism { get; set; }
    }
}
