using System;
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data
{
    /// <summary>
    /// The version independent description of an installed inspection function (of any plug-in API
    /// version): identity, versions, default severity and parameter definitions.
    /// </summary>
    public class InspectionFunction
    {
        public InspectionFunction(Guid identifier, string name, string description, Version apiVersion, Version version, SeverityType defaultSeverity)
        {
            Identifier = identifier;
            Name = name;
            Description = description;
            ApiVersion = apiVersion;
            Version = version;
            DefaultSeverity = defaultSeverity;
            ParametersDefinitions = new List<ParameterDefinition>();
        }

        public Guid Identifier { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// The plug-in API version the function is written against.
        /// </summary>
        public Version ApiVersion { get; private set; }

        public Version Version { get; private set; }

        public SeverityType DefaultSeverity { get; private set; }

        public List<ParameterDefinition> ParametersDefinitions { get; private set; }
    }
}
