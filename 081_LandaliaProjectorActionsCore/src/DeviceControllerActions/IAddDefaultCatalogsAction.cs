namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    /// <summary>
    /// Adds the default catalogs to the controller.
    /// </summary>
    public interface IAddDefaultCatalogsAction : IGeneratorAction
    {
    }
}
