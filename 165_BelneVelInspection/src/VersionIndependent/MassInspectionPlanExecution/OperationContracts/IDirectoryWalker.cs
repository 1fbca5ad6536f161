/*
 * GetFiles returns a sequence of strings, with the search described by a FileDataParameter from
 * the Implementation namespace.
 */
using System.Collections.Generic;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IDirectoryWalker
    {
        IEnumerable<string> GetFiles(FileDataParameter fileDataParameter);
    }
}
