/*
 * Edits the step list of an inspection plan adapter's plan. Add, Clear and Remove then raise a
 * change notification for the adapter's IsValid property with a command requery, so controls that
 * depend on validity refresh. Move reorders any step list it is given and raises no notification.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
    using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

    public class AdapterModelSynchronizer : IAdapterModelSynchronizer
    {
        public void Add(InspectionPlanAdapter inspectionPlanAdapter, InspectionStep newInspectionStep)
        {
            var parentInspectionFunctionAdapters = inspectionPlanAdapter.InspectionPlan.InspectionSteps;
            // A null step or one already in the list is not added, so Add never puts the same step
            // in twice, but the IsValid notification still fires in every case.
            if (newInspectionStep != null
                && !parentInspectionFunctionAdapters.Contains(newInspectionStep))
            {
                parentInspectionFunctionAdapters.Add(newInspectionStep);
            }

            inspectionPlanAdapter.FirePropertyChangedWithCommandRequery(() => inspectionPlanAdapter.IsValid);
        }

        public void Move(IList<InspectionStep> inspectionSteps, int oldIndex, int newIndex)
        {
            var inspectionFunctionAdapterToMove = inspectionSteps[oldIndex];
            // Removing before inserting means newIndex counts positions in the shortened list:
            // moving index 0 to 2 in [A,B,C] gives [B,C] and then [B,C,A].
            inspectionSteps.RemoveAt(oldIndex);
            inspectionSteps.Insert(newIndex, inspectionFunctionAdapterToMove);
        }

        public void Clear(InspectionPlanAdapter inspectionPlanAdapter)
        {
            inspectionPlanAdapter.InspectionPlan.InspectionSteps.Clear();
            inspectionPlanAdapter.FirePropertyChangedWithCommandRequery(() => inspectionPlanAdapter.IsValid);
        }

        public void Remove(InspectionPlanAdapter inspectionPlanAdapter, int indexOfSelectedItem)
        {
            // The index is used as given, so an index outside the list makes RemoveAt fail before
            // any notification is raised.
            inspectionPlanAdapter.InspectionPlan.InspectionSteps.RemoveAt(indexOfSelectedItem);
            inspectionPlanAdapter.FirePropertyChangedWithCommandRequery(() => inspectionPlanAdapter.IsValid);
        }
    }
}
