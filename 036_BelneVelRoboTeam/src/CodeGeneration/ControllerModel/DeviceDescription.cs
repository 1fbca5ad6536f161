namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// The controller's name as the controller files use it.
    /// </summary>
    public class DeviceDescription
    {
        public string Name { get; set; }
    }
}
