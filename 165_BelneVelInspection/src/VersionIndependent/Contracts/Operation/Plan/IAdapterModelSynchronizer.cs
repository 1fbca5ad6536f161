/*
 * Applies step edits to an inspection plan adapter: it adds a new step, removes the step at a
 * selected index, or clears the adapter. Move is the exception, since it works on a raw list of
 * InspectionStep objects from an old index to a new one rather than on an adapter.
 */
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan
{
    public interface IAdapterModelSynchronizer
    {
        void Add(InspectionPlanAdapter inspectionPlanAdapter, InspectionStep newInspectionStep);

        void Move(IList<InspectionStep> inspectionSteps, int oldIndex, int newIndex);

        void Clear(InspectionPlanAdapter inspectionPlanAdapter);

        void Remove(InspectionPlanAdapter inspectionPlanAdapter, int selectedStepIndex);
    }
}
