/*
 * Builds and validates a run data environment for one project and answers with a
 * RunDataEnvironmentValidationResult. It takes the project's device controllers, path, name,
 * function folder and read-only object store. The two overloads differ only in whether a list of
 * inspection plans is passed in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IRunDataEnvironmentCreator
    {
        RunDataEnvironmentValidationResult CreateValidatedRunDataEnvironment([NotNull] IList<InspectionPlan> inspectionPlans, [NotNull] ReadOnlyCollection<IReadOnlyDeviceController> deviceControllers, string projectPath, string projectName, string functionFolderPath, IReadOnlyObjectStore readOnlyObjectStore);

        /// <summary>
        /// This overload has no plan list. As in the other overload, only the collection argument
        /// is marked NotNull; the strings and the object store are not.
        /// </summary>
        RunDataEnvironmentValidationResult CreateValidatedRunDataEnvironment([NotNull] ReadOnlyCollection<IReadOnlyDeviceController> deviceControllers, string projectPath, string projectName, string functionFolderPath, IReadOnlyObjectStore readOnlyObjectStore);
    }
}
