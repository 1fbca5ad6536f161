namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface ITopolgyNameValidator
    {
        bool IsPortFullNameValid(string partnerPortOnlineFullName);

        /// <summary>
        /// Checks if a given string is a valid port available port.
        /// </summary>
        /// <param name="argPortId">The string to check.</param>
        bool IsPortNameValid(string argPortId);

        /// <summary>
        /// Checks if a given string is a valid port for display to user.
        /// </summary>
        /// <param name="portFullDisplayName">The string to check.</param>
        bool IsValidFullNameOfPort(string portFullDisplayName);
    }
}
