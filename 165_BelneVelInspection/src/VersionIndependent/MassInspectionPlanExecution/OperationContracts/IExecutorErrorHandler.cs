/*
 * WriteErrorLog has two overloads, one of which takes a task-specific logger, and the exception is
 * optional in both. HandleExceptionInformation yields a ReturnCode, and GetLocalizedReturnCode
 * turns a ReturnCode into a string.
 */
using System;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IExecutorErrorHandler
    {
        ReturnCode HandleExceptionInformation();

        void WriteErrorLog(IInspectionLogger taskSpecificLogger, string errorMessage, Exception exception = null);

        void WriteErrorLog(string errorMessage, Exception exception = null);

        void ResetExceptionCounts();

        string GetLocalizedReturnCode(ReturnCode returnCode);
    }
}
