/*
 * Exposes read-only project metadata by forwarding each property to one of two objects given to
 * the constructor. Activation code, modification times and version come from the safety config
 * data, and the project name comes from the common safety data. Nothing is cached, so each read
 * reflects those objects' current values.
 */
using JetBrains.Annotations;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using System;

namespace BelneVel.SafetyConfig.ViewModel
{
    public class SafetyProjectMetaData : IProjectMetaData
    {
        public SafetyProjectMetaData([NotNull]ISafetyConfigData projectData, [NotNull]ICommonSafetyData commonData)
        {
            // Rejecting null here backs the NotNull annotations, so the getters below need no null
            // guards.
            this.projectData = projectData ?? throw new ArgumentNullException(nameof(projectData));
            this.commonData = commonData ?? throw new ArgumentNullException(nameof(commonData));
        }

        public uint ActivationCode
        {
            get
            {
                return this.projectData.ActivationCode;
            }
        }

        public DateTime LastModified
        {
            get
            {
                return this.projectData.LastModified;
            }
        }

        public DateTime MachineDataLastModified
        {
            get
            {
                return this.projectData.MachineDataLastModified;
            }
        }

        /// <summary>
        /// Unlike the other properties, this returns the typed value wrapper itself, not a plain
        /// string.
        /// </summary>
        public ITypedValueData<string> ProjectName
        {
            get
            {
                return this.commonData.ProjectName;
            }
        }

        public int Version
        {
            get
            {
                return this.projectData.Version;
            }
        }

        private readonly ICommonSafetyData commonData;

        private readonly ISafetyConfigData projectData;
    }
}
