namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    /// <summary>
    /// Makes the device controller of the generation context the active controller.
    /// </summary>
    public interface ISetActiveControllerAction : IGeneratorAction
    {
    }
}
