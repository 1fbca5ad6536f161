using System;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents event args on task completed events.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class TaskCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="optionPackage">The option package.</param>
        /// <param name="rebootNeeded">if set to <c>true</c> [reboot needed].</param>
        /// <param name="applicationRestartNeeded">if set to <c>true</c> the package installer should handle restart of debug configurator application.</param>
        public TaskCompletedEventArgs(LandaliaOptionPackage optionPackage, bool rebootNeeded, bool applicationRestartNeeded)
        {
            // ApplicationRestartNeeded has a public setter, so handlers can change it after the
            // event is raised.
            OptionPackage = optionPackage;
            RebootNeeded = rebootNeeded;
            ApplicationRestartNeeded = applicationRestartNeeded;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the package installer should handle restart of debug configurator application.
        /// </summary>
        public bool ApplicationRestartNeeded { get; set; }

        /// <summary>
        /// Gets the option package.
        /// </summary>
        public LandaliaOptionPackage OptionPackage { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [reboot needed] is set.
        /// </summary>
        public bool RebootNeeded { get; private set; }
    }
}
