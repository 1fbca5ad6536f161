/*
 * Returns a new InspectionStepAdapter duplicated from the given one, with an inspection plan
 * adapter passed alongside it.
 */
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.Step
{
    public interface IInspectionStepAdapterDuplicator
    {
        InspectionStepAdapter DuplicateInspectionStepAdapter(InspectionStepAdapter inspectionStepToDuplicate, InspectionPlanAdapter inspectionPlanAdapter);
    }
}
