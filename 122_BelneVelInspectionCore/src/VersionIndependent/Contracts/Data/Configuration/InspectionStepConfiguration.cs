/*
 * Data contract for one step of a plan: which inspection function it runs, at what severity, with
 * an optional comment and parameter values. One constructor seeds a step from an
 * InspectionFunction, taking its identifier, name, normalized version and default severity. The
 * other copies an existing step but substitutes a new parameter list. Name, version and parameters
 * have private setters, so after construction only identifier, severity and comment can be changed
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration
{
    [DataContract(Name = "InspectionStepConfiguration", Namespace = "http://BelneVel.Inspection.VersionIndependent.Contracts.Configuration")]
    public class InspectionStepConfiguration
    {
        public InspectionStepConfiguration([NotNull]InspectionFunction inspectionFunction)
            : this(inspectionFunction, new List<ParameterConfiguration>())
        {
        }

        public InspectionStepConfiguration([NotNull]InspectionFunction inspectionFunction, [NotNull] IEnumerable<ParameterConfiguration> parameterConfigurations)
        {
            if (inspectionFunction == null)
            {
                throw new ArgumentNullException("inspectionFunction");
            }

            if (parameterConfigurations == null)
            {
                throw new ArgumentNullException("parameterConfigurations");
            }

            InspectionFunctionIdentifier = inspectionFunction.Identifier;
            InspectionFunctionName = inspectionFunction.Name;
            // ToString(3) keeps only major, minor and build, so any revision part is dropped from
            // the stored version. ToString(3) also throws for a version whose build part is
            // undefined.
            InspectionFunctionVersion = new Version(inspectionFunction.Version.NormalizeVersion().ToString(3));
            // Severity starts at the function's default and can be overridden later through the
            // public setter.
            SeverityType = inspectionFunction.DefaultSeverity;

            ParameterConfigurations = parameterConfigurations.ToList();
        }

        /// <summary>
        /// Copy constructor that carries the Comment over, whereas the function-based constructor
        /// leaves Comment null. The Version object is taken by reference and is not normalized
        /// again.
        /// </summary>
        public InspectionStepConfiguration([NotNull]InspectionStepConfiguration inspectionStepConfiguration, [NotNull] IEnumerable<ParameterConfiguration> parameterConfigurations)
        {
            if (inspectionStepConfiguration == null)
            {
                throw new ArgumentNullException("inspectionStepConfiguration");
            }

            if (parameterConfigurations == null)
            {
                throw new ArgumentNullException("parameterConfigurations");
            }

            InspectionFunctionIdentifier = inspectionStepConfiguration.InspectionFunctionIdentifier;
            InspectionFunctionName = inspectionStepConfiguration.InspectionFunctionName;
            InspectionFunctionVersion = inspectionStepConfiguration.InspectionFunctionVersion;
            Comment = inspectionStepConfiguration.Comment;
            SeverityType = inspectionStepConfiguration.SeverityType;

            // The parameters go into a new list, independent of the caller's sequence.
            ParameterConfigurations = parameterConfigurations.ToList();
        }

        [DataMember(Name = "InspectionFunctionIdentifier", IsRequired = true, Order = 1, EmitDefaultValue = true)]
        public Guid InspectionFunctionIdentifier { get; set; }

        [DataMember(Name = "InspectionFunctionName", IsRequired = true, Order = 2, EmitDefaultValue = true)]
        public string InspectionFunctionName { get; private set; }

        [DataMember(Name = "InspectionFunctionVersion", IsRequired = true, Order = 3, EmitDefaultValue = true)]
        public Version InspectionFunctionVersion { get; private set; }

        [DataMember(Name = "SeverityType", IsRequired = true, Order = 4, EmitDefaultValue = true)]
        public SeverityType SeverityType { get; set; }

        [DataMember(Name = "Comment", IsRequired = false, Order = 5, EmitDefaultValue = true)]
        public string Comment { get; set; }

        [DataMember(Name = "ParameterConfigurations", IsRequired = false, Order = 6, EmitDefaultValue = true)]
        public List<ParameterConfiguration> ParameterConfigurations { get; private set; }
    }
}
