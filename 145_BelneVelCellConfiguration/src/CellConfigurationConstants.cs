using BelneVel.CoreUtil.Logging;

namespace BelneVel.CellConfiguration
{
    /// <summary>
    /// Defines general cell configuration constant values
    /// </summary>
    public class CellConfigurationConstants
    {
        /// <summary>
        /// Defines the name of the output window
        /// </summary>
        public const string OutputWindowName = "BelneVel.CellConfiguration";

        /// <summary>
        /// Created on first access to Logger and then reused for every later caller, so all of them
        /// write to the same output window.
        /// </summary>
        private static IOutputWindow logger;

        /// <summary>
        /// Gets the logger instance the VECO
        /// </summary>
        public static IOutputWindow Logger
        {
            get { return logger ?? (logger = OutputWindow.GetInstance(OutputWindowName)); }
        }
    }
}
