/*
 * XML-serializable copies of a plan, its steps and their parameters, used when a run result
 * records which configuration was run. Each type has a parameterless constructor for XmlSerializer
 * and another that copies from the matching data-contract configuration type. The plan copies each
 * of its steps and each step copies each of its parameters, so one call converts the whole tree.
 * The function version becomes text, and source lists that are null become empty lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class RunResultParameterConfiguration
    {
        public RunResultParameterConfiguration()
        {
        }

        /// <summary>
        /// Fields are copied one by one, but Value is taken as given from the source.
        /// </summary>
        public RunResultParameterConfiguration([NotNull]ParameterConfiguration parameterConfiguration)
        {
            if (parameterConfiguration == null)
            {
                throw new ArgumentNullException("parameterConfiguration");
            }

            Identifier = parameterConfiguration.Identifier;
            Type = parameterConfiguration.Type;
            Value = parameterConfiguration.Value;
        }

        [XmlElement("Identifier", IsNullable = false)]
        public string Identifier { get; set; }

        [XmlElement("Type")]
        public string Type { get; set; }

        /// <summary>
        /// Because Value is typed as object, XmlSerializer writes it with its runtime type and
        /// throws for types the serializer was not told about.
        /// </summary>
        [XmlElement("Value")]
        public object Value { get; set; }
    }

    public class RunResultInspectionStepConfiguration
    {
        /// <summary>
        /// Starts with an empty parameter list, whereas the parameter type's parameterless
        /// constructor leaves every property null.
        /// </summary>
        public RunResultInspectionStepConfiguration()
        {
            ParameterConfigurations = new List<RunResultParameterConfiguration>();
        }

        public RunResultInspectionStepConfiguration([NotNull]InspectionStepConfiguration inspectionStepConfiguration)
        {
            if (inspectionStepConfiguration == null)
            {
                throw new ArgumentNullException("inspectionStepConfiguration");
            }

            InspectionFunctionIdentifier = inspectionStepConfiguration.InspectionFunctionIdentifier;
            InspectionFunctionName = inspectionStepConfiguration.InspectionFunctionName;
            // Stored as major.minor.build text, so any revision part does not appear in the
            // report.
            InspectionFunctionVersion = inspectionStepConfiguration.InspectionFunctionVersion.NormalizeVersion().ToString(3);
            SeverityType = inspectionStepConfiguration.SeverityType;
            Comment = inspectionStepConfiguration.Comment;

            ParameterConfigurations = new List<RunResultParameterConfiguration>();
            // A DataContractSerializer does not run constructors, so a deserialized step can lack
            // its optional parameter list. Such a step is recorded with an empty list instead of
            // throwing.
            if (inspectionStepConfiguration.ParameterConfigurations != null)
            {
                foreach (var parameterConfiguration in inspectionStepConfiguration.ParameterConfigurations)
                {
                    ParameterConfigurations.Add(new RunResultParameterConfiguration(parameterConfiguration));
                }
            }
        }

        [XmlElement("InspectionFunctionIdentifier", IsNullable = false)]
        public Guid InspectionFunctionIdentifier { get; set; }

        [XmlElement("InspectionFunctionName")]
        public string InspectionFunctionName { get; set; }

        [XmlElement("InspectionFunctionVersion")]
        public string InspectionFunctionVersion { get; set; }

        [XmlElement("SeverityType")]
        public SeverityType SeverityType { get; set; }

        [XmlElement("Comment")]
        public string Comment { get; set; }

        [XmlArray(ElementName = "ParameterConfigurations")]
        [XmlArrayItem(ElementName = "ParameterConfiguration")]
        public List<RunResultParameterConfiguration> ParameterConfigurations { get; set; }
    }

    public class RunResultInspectionPlanConfiguration
    {
        public RunResultInspectionPlanConfiguration()
        {
            InspectionStepConfigurations = new List<RunResultInspectionStepConfiguration>();
        }

        /// <summary>
        /// Copies identifier, name, description and checksum, then builds new step objects in a new
        /// list.
        /// </summary>
        public RunResultInspectionPlanConfiguration([NotNull]InspectionPlanConfiguration inspectionPlanConfiguration)
        {
            if (inspectionPlanConfiguration == null)
            {
                throw new ArgumentNullException("inspectionPlanConfiguration");
            }

            Identifier = inspectionPlanConfiguration.Identifier;
            Name = inspectionPlanConfiguration.Name;
            Description = inspectionPlanConfiguration.Description;
            Checksum = inspectionPlanConfiguration.Checksum;

            InspectionStepConfigurations = new List<RunResultInspectionStepConfiguration>();
            // A plan deserialized without its optional step list is recorded with an empty step
            // list.
            if (inspectionPlanConfiguration.InspectionStepConfigurations != null)
            {
                foreach (var inspectionStepConfiguration in inspectionPlanConfiguration.InspectionStepConfigurations)
                {
                    InspectionStepConfigurations.Add(new RunResultInspectionStepConfiguration(inspectionStepConfiguration));
                }
            }
        }

        [XmlElement("Identifier", IsNullable = false)]
        public Guid Identifier { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("Checksum")]
        public string Checksum { get; set; }

        [XmlArray(ElementName = "InspectionStepConfigurations")]
        [XmlArrayItem(ElementName = "InspectionStepConfiguration")]
        public List<RunResultInspectionStepConfiguration> InspectionStepConfigurations { get; set; }

        /// <summary>
        /// The copy constructor does not set this flag, so it stays false until a caller sets it.
        /// As a public read/write property it is still serialized, under its own name.
        /// </summary>
        public bool IsProjectInspectionPlan { get; set; }
    }
}
