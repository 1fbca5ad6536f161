/*
 * Data contract for a stored inspection plan: its identifier, name, optional checksum and
 * description, and its ordered step configurations. The Order values fix the element order when
 * serialized. Identifier and Name are marked required, so deserializing input that lacks either
 * one fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration
{
    [DataContract(Name = "InspectionPlanConfiguration", Namespace = "http://BelneVel.Inspection.VersionIndependent.Contracts.Configuration")]
    public class InspectionPlanConfiguration
    {
        public InspectionPlanConfiguration(Guid identifier)
            : this(identifier, new List<InspectionStepConfiguration>())
        {
        }

        /// <summary>
        /// The steps are copied with ToList, so later changes to the caller's sequence do not reach
        /// the plan. A null sequence throws.
        /// </summary>
        public InspectionPlanConfiguration(Guid identifier, [NotNull] IEnumerable<InspectionStepConfiguration> inspectionStepConfigurations)
        {
            if (inspectionStepConfigurations == null)
            {
                throw new ArgumentNullException("inspectionStepConfigurations");
            }

            Identifier = identifier;
            InspectionStepConfigurations = inspectionStepConfigurations.ToList();
        }

        [DataMember(Name = "Identifier", IsRequired = true, Order = 1, EmitDefaultValue = true)]
        public Guid Identifier { get; set; }

        /// <summary>
        /// Neither constructor sets Name, so it stays null until assigned, even though the contract
        /// marks it required.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = true, Order = 2, EmitDefaultValue = true)]
        public string Name { get; set; }

        [DataMember(Name = "Checksum", IsRequired = false, Order = 3, EmitDefaultValue = true)]
        public string Checksum { get; set; }

        [DataMember(Name = "Description", IsRequired = false, Order = 4, EmitDefaultValue = true)]
        public string Description { get; set; }

        [DataMember(Name = "InspectionStepConfigurations", IsRequired = false, Order = 5, EmitDefaultValue = true)]
        public List<InspectionStepConfiguration> InspectionStepConfigurations { get; set; }
    }
}
