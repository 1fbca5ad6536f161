/*
 * CreateWvsFromAsz takes an object store, a project file path, a temp directory and a logger, and
 * returns a string. DeleteCreatedFiles takes no arguments.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IProjectConverter
    {
        string CreateWvsFromAsz(IReadOnlyObjectStore readOnlyObjectStore, string projectFilePath, string tempDirectory, IInspectionLogger inspectionLogger);

        void DeleteCreatedFiles();
    }
}
