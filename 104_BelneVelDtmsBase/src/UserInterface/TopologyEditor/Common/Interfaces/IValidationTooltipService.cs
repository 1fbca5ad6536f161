namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// This service uses the device short and long strings to create a tooltip for a partner not found message.
    /// </summary>
    public interface IValidationTooltipService
    {
        /// <summary>
        /// Returns the port not found tooltip based on the device short and long strings.
        /// </summary>
        /// <param name="port">The port.</param>
        string GetOfflinePortValidationTooltip(string port);
    }
}
