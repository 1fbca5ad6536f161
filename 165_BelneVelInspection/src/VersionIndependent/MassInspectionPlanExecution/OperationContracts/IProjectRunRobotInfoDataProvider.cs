/*
 * Builds a list of RobotInfoData from a Syritia IObjectStore and a ProjectInfo;
 * IReportGenerator.GenerateRobotSheet takes one element of that list per call.
 */
using Syritia.ObjectStore;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IProjectRunRobotInfoDataProvider
    {
        System.Collections.Generic.IList<RobotInfoData> CreateRobotInformation(IObjectStore objectStore, ProjectInfo projectInfo);
    }
}
