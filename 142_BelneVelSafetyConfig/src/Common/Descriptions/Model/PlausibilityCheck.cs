using BelneVel.CoreUtil.Attributes;
using System;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// <para>
    /// Device plausibility check settings.
    /// </para>
    /// <para>
    /// The <see cref="ProgId"/> points to the KRL-Module defining a KRL-Function.
    /// This function must be called by the teach-in client in order to check the device for plausibility.
    /// </para>    
    /// </summary>
    public class PlausibilityCheck
    {
        /// <summary>
        /// The prog identifier.
        /// </summary>
        private readonly string progId;

        /// <summary>
        /// The key to identify an response from the KRL-system.
        /// </summary>
        private readonly string key;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlausibilityCheck"/> class.
        /// </summary>
        /// <param name="progId">Prog ID, pointing to the KRL module defining the plausibility check KRL-Function.</param>
        /// <param name="key">Unique key for this plausibility check function.</param>
        /// <exception cref="ArgumentNullException">A given argument is <c>null</c>.</exception>
        internal PlausibilityCheck([CanBeEmpty]string progId, [CanBeEmpty]string key)
        {
            // Null is rejected but empty strings are accepted, as the CanBeEmpty attributes state.
            // Both values are fixed after construction.
            if (progId == null)
            {
                throw new ArgumentNullException("progId");
            }

            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            this.progId = progId;
            this.key = key;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key { get { return key; } }

        /// <summary>
        /// Gets the id value pointing to KRL routine performing the plausibility check.
        /// </summary>
        public string ProgId { get { return progId; } }
    }
}
