using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Encapsulates the read- and write-functionality of Inspection plans to be run automatically, after the code generation is completed.
    /// </summary>
    public interface IUserConfigAccess
    {
        /// <summary>
        /// Overwrites Inspection plans contained within config file.
        /// If there are no inspection plans, then there will be created an instance 
        /// with empty list.
        /// </summary>
        /// <param name="inspectionPlans">Inspection plans to store.</param>
        void OverwriteCodeGenerationInspectionPlans(CodeGenerationInspectionPlans inspectionPlans);

        /// <summary>
        /// Read Inspection plans from config file. 
        /// Plans will be returned even if the config file does not contain any.
        /// </summary>
        /// <returns>Inspection plans.</returns>
        List<InspectionPlanToRun> ReadCodeGenerationInspectionPlans();
    }
}
