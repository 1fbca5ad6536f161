/*
 * Adds no members; all behavior comes from InspectionContentSwitchingWizard.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Controls {
    using WizardCommon.Views.Controls;

    public class ManagementWizard : InspectionContentSwitchingWizard {
    }
}
