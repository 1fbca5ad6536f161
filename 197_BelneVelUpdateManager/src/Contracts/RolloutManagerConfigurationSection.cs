using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.UpdateManager.Contracts
{
    /// <summary>
    /// The rollout manager's settings as defined by <see cref="SyritiaComponentConfiguration"/>: which confirmations
    /// the user has turned off.
    /// </summary>
    public class RolloutManagerConfigurationSection : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The section name that identifies this section.
        /// </summary>
        public static readonly string SectionName = "BelneVel.RolloutManagerConfiguration";

        /// <summary>
        /// Gets or sets whether a rollout starts without asking.
        /// </summary>
        [XmlAttribute]
        public bool IsRolloutStartConfirmationDisabled { get; set; }

        /// <summary>
        /// Gets or sets whether a rollout is cancelled without asking.
        /// </summary>
        [XmlAttribute]
        public bool IsRolloutCancellationConfirmationDisabled { get; set; }

        /// <summary>
        /// Gets or sets whether a package distribution starts without asking.
        /// </summary>
        [XmlAttribute]
        public bool IsDistributionStartConfirmationDisabled { get; set; }

        /// <summary>
        /// Gets or sets whether a target's credentials are deleted without asking.
        /// </summary>
        [XmlAttribute]
        public bool IsRolloutTargetCredentialsDeleteConfirmationDisabled { get; set; }
    }
}
