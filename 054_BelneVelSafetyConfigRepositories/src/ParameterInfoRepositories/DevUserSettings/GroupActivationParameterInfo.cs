namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Used to map group ids to the relevant activation parameter ids. 
    /// </summary>
    public class GroupActivationParameterInfo : IGroupActivationParameterInfo
    {
        /// <summary>
        /// The <see cref="activationParameterIds"/> contains the mapping between group id
        /// and the corresponding activation parameter id, as regular expressions.
        /// </summary>
        private readonly Dictionary<string, string> activationParameterIds = new Dictionary<string, string>()
        {
            { "MADA", string.Empty },
            { "SoftwareOptions", string.Empty },
            { "SOPGlobal", string.Empty },
            { "ReducedVelocity", @"ReducedVelocity\enabled" },
            { "ReducedVelocityCartesian", @"ReducedVelocityCartesian\enabled" },
            { "CellSpace", @"CellSpace\enabled" },
            { @"^RangeMonitoring(?<Number>\d{1,2})", @"^RangeMonitoring(?<Number>\d{1,2})\\Activation" },
            { @"^Tool(?<Number>\d{1,2})", @"^Tool(?<Number>\d{1,2})\\enabled" },
            { @"^ToolSphere(?<Number>\d{1,2})", @"^ToolSphere(?<Number>\d{1,2})\\enabled" },
            { "AdjustmentMonitoring", string.Empty },
            { "SafetyStop", @"SafetyStop\enabled" },
            { "BrakingBeforeDangerZones", @"BrakingBeforeDangerZones\enabled"}
        };

        /// <summary>
        /// Gets the identifier (regular expression) of an activation parameter which is related to a specific group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>The activation parameter identifier or <see cref="string.Empty" /> if the related parameter cannot be found.</returns>
        public string GetActivationParameterId(string groupId)
        {
            // An exact key match is tried first, so plain names such as "ToolSphere1" can only
            // reach the pattern loop when no literal key equals them.
            if (this.activationParameterIds.ContainsKey(groupId))
            {
                return this.activationParameterIds[groupId];
            }

            // Keys are tried as patterns in dictionary enumeration order and the first match wins;
            // a plain key such as "MADA" also matches any group id that merely contains it.
            foreach (KeyValuePair<string, string> keyValuePair in this.activationParameterIds)
            {
                // A new Regex is built for every key on each call, so the cost grows with the
                // number of entries.
                Regex regex = new Regex(keyValuePair.Key);
                if (regex.IsMatch(groupId))
                {
                    // For pattern keys the returned value is itself a pattern, not a concrete
                    // parameter id; the caller matches it against parameter ids.
                    return this.activationParameterIds[keyValuePair.Key];
                }
            }

            // Empty means the group has no activation parameter, the same as an entry mapped to
            // string.Empty.
            return string.Empty;
        }
    }
}
