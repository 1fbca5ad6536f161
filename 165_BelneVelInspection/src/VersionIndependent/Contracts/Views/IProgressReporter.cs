/*
 * Extends the Syritia IProgress contract with a ProgressFinished event and with UpdateResult,
 * which takes an InspectionResult from the core enums.
 */
using System;
using Syritia.Components;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Views
{
    public interface IProgressReporter : IProgress
    {
        event EventHandler ProgressFinished;

        void UpdateResult(InspectionResult inspectionResult);
    }
}
