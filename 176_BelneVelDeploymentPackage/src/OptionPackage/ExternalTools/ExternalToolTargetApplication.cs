/*
 * Which application an external tool targets: WorkVisual or the controller.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
    public enum ExternalToolTargetApplication
    {
        WorkVisual,

        Controller
    }
}
