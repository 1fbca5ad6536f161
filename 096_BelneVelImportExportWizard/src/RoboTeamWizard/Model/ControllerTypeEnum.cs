/*
 * Names the two controller kinds, KRC4 and VKRC4, that the wizard model can distinguish.
 */
namespace BelneVel.ImportExportWizard.RoboTeamWizard.Model
{
    public enum ControllerTypeEnum 
    {
        KRC4,
        VKRC4
    }
}
