using System.Collections.Generic;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    ///     Specifies the different KopManagement actions.
    /// </summary>
    public class KopManagementActions
    {
        /// <summary>
        /// Creates a new instance of the <see cref="KopManagementActions"/> class.
        /// </summary>
        /// <param name="logger">The logger to use.</param>
        public KopManagementActions(ILogger logger)
        {
            // The logger is stored unchecked; null is accepted.
            this.Logger = logger;
        }

        /// <summary>
        ///     The name of the context.
        /// </summary>
        public static string ContextName => "BelneVel.KopManagement.Context";

        /// <summary>
        ///     List of kop paths to install.
        /// </summary>
        public List<string> KopPathsToInstall { get; set; }

        /// <summary>
        ///     Success property: Describes if KopManagement task was done successfully.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        public ILogger Logger { get; private set; }

        /// <summary>
        ///     List of kop paths to uninstall.
        /// </summary>
        public List<string> KopsPathsToUninstall { get; set; }

        /// <summary>
        ///     Gets or sets a value specifying if the progress UI should be used.
        /// </summary>
        public bool Show { get; set; }
    }
}
