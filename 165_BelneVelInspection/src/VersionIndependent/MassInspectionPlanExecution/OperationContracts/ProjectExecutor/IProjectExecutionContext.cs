/*
 * Carries what one project execution works with: the dependency container, a logger, the read-only
 * solution and object store, an Rdc data reader, the AtomsServices, and providers for robot info
 * and run data environments.
 */
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO.Compression.Zip.ZipFileFeatures;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor
{
    public interface IProjectExecutionContext
    {
        IAtomsServices AtomsServices { get; }

        IContainer Container { get; }

        /// <summary>
        /// InspectionPlanRunner and Progress are the only settable members, so they can be assigned
        /// after the context is created. All the others are read-only through this interface.
        /// </summary>
        IInspectionPlanRunner InspectionPlanRunner { get; set; }

        IInspectionLogger Logger { get; }

        Syritia.Components.IProgress Progress { get; set; }

        IProjectRunRobotInfoDataProvider ProjectRunRobotInfoDataProvider { get; }

        IRdcDataReader RdcDataReader { get; }

        IReadOnlyObjectStore ReadOnlyObjectStore { get; }

        IReadOnlySolution ReadOnlySolution { get; }

        IRunDataEnvironmentCreator RunDataEnvironmentCreator { get; }
    }
}
