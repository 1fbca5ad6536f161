/*
 * Builds controller-safe names of at most 24 characters, either through a chain of strategies or
 * by stripping disallowed characters.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public static class NameHelper
    {
        internal static string ComputeValidName(IEnumerable<NameBuildingStrategy> nameBuildingStrategies, IKinematicMachine master, string frameName, string frameType)
        {
            var name = frameName;
            var currentMaster = master;
            foreach (var strategy in nameBuildingStrategies)
            {
                // Each strategy is built up with the same unchanged name and master, and the first
                // one that matches supplies the result. If none match, the frame name is cut to 24
                // characters.
                strategy.BuildUp(name, currentMaster, frameType);
                string result;
                if (strategy.Matches(out result))
                {
                    return result;
                }
            }

            return (name.Length <= 24) ? name : name.Substring(0, 24);
        }

        internal static string GetKrlCompatibleDisplayName(bool toUpper, string displayName)
        {
            // Only letters, digits, underscore, space and hyphen survive, so "Cell #1" becomes
            // "Cell 1". Upper-casing happens before this filtering.
            var name = Regex.Replace(toUpper ? displayName.ToUpperInvariant() : displayName, "[^a-zA-Z0-9_ -]", string.Empty);
            return (name.Length <= 24) ? name : name.Substring(0, 24);
        }
    }
}
