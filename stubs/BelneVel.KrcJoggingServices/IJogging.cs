// Stand-in for the controller HMI's jogging service (a part of the controller's own HMI, which runs on the robot controller only): only the members this code calls.
namespace BelneVel.KrcJoggingServices.Interfaces
{
    /// <summary>
    /// The controller HMI's jogging service: the active base and tool as the jog settings show them.
    /// </summary>
    public interface IJogging
    {
        /// <summary>
        /// Gets the text of the base with the given number.
        /// </summary>
        /// <param name="baseNumber">Number of the base.</param>
        /// <returns>The base's text.</returns>
        string GetActiveBaseString(int baseNumber);

        /// <summary>
        /// Gets the text of the tool with the given number.
        /// </summary>
        /// <param name="toolNumber">Number of the tool.</param>
        /// <returns>The tool's text.</returns>
        string GetActiveToolString(int toolNumber);
    }
}
