namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    /// <summary>
    /// Adds the proposed components for the controller's kinematics.
    /// </summary>
    public interface IComponentsProposalAction : IGeneratorAction
    {
    }
}
