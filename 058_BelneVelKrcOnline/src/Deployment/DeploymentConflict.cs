using System.Collections.Generic;

namespace BelneVel.KrcOnline.Deployment
{
    /// <summary>
    /// A conflict found when validating a deployment target, with the resolutions offered for it.
    /// </summary>
    public class DeploymentConflict
    {
        private readonly List<DeploymentConflictResolution> resolutions = new List<DeploymentConflictResolution>();

        public DeploymentConflict(string header, string description, ConflictType conflictType)
            : this(header, description, 0, conflictType)
        {
        }

        public DeploymentConflict(string header, string description, int priority, ConflictType conflictType)
        {
            Header = header;
            Description = description;
            Priority = priority;
            ConflictType = conflictType;
        }

        public DeploymentConflict(string header, string description, ConflictResolutionType resolutionType, ConflictType conflictType)
            : this(header, description, 0, conflictType)
        {
            ResolutionType = resolutionType;
        }

        public string Header { get; }

        /// <summary>Gets the title that identifies and groups similar conflicts (the header).</summary>
        public string Title => Header;

        /// <summary>Gets or sets the resolution chosen for the conflict (null: none chosen).</summary>
        public DeploymentConflictResolution SelectedResolution { get; set; }

        public string Description { get; }

        public int Priority { get; }

        public ConflictType ConflictType { get; }

        public ConflictResolutionType ResolutionType { get; }

        public IList<DeploymentConflictResolution> Resolutions => resolutions;

        public void AddResolution(DeploymentConflictResolution resolution) => resolutions.Add(resolution);
    }
}
