/*
 * Wraps InspectionPlan objects in InspectionPlanAdapter objects, using the installed inspection
 * functions passed in as a read-only collection, and returns the adapters as a mutable List.
 */
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan
{
    public interface IAdapterCreator
    {
        List<InspectionPlanAdapter> Create(IEnumerable<InspectionPlan> inspectionPlans, IReadOnlyCollection<InspectionFunction> installedInspectionFunctions);
    }
}
