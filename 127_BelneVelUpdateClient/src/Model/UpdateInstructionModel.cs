/*
 * Carries one update instruction in the JSON body: the constructor requires the package name and
 * type, and every other member is optional.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdateInstructionModel
    {
        public UpdateInstructionModel(string packageName, string packageType)
        {
            PackageName = packageName;
            PackageType = packageType;
        }

        public string PackageName { get; set; }

        public string PackageType { get; set; }

        public string Condition { get; set; }

        /// <summary>
        /// The nullable enums stay null when unset, so a serializer set to ignore nulls leaves them
        /// out of the JSON.
        /// </summary>
        public DesiredActionEnum? DesiredAction { get; set; }

        public UpgradeStrategyEnum? UpgradeStrategy { get; set; }

        public ErrorBehaviourEnum? ErrorBehaviour { get; set; }

        public RestartBehaviourEnum? RestartBehaviour { get; set; }

        public UpdatePackageModel Package { get; set; }
    }
}
