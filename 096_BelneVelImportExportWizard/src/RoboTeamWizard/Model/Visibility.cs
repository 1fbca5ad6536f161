/*
 * Gives model elements one of three display states, from collapsed through hidden to visible.
 */
namespace BelneVel.ImportExportWizard.RoboTeamWizard.Model
{
    public enum Visibility
    {
        Collapsed,
        Hidden,
        Visible
    }
}
