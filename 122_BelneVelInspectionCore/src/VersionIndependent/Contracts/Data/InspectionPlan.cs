using System;
using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data
{
    /// <summary>
    /// An inspection plan: its identity, the file it is stored in and its ordered inspection steps.
    /// </summary>
    public class InspectionPlan
    {
        public InspectionPlan(Guid identifier, string fileName, string name)
        {
            Identifier = identifier;
            FileName = fileName;
            Name = name;
            InspectionSteps = new List<InspectionStep>();
        }

        public Guid Identifier { get; private set; }

        /// <summary>
        /// The name of the file the plan was loaded from or is saved to.
        /// </summary>
        public string FileName { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The checksum of the plan's steps, set when the plan is exported or saved.
        /// </summary>
        public string Checksum { get; set; }

        public List<InspectionStep> InspectionSteps { get; private set; }
    }
}
