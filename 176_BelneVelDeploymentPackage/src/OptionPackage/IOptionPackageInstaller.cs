using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Handles the complete installation of one or more option packages, including preparation and deployment of the
    /// option packages.
    /// </summary>
    public interface IOptionPackageInstaller : IDisposable
    {
        #region Public properties

        /// <summary>
        /// Reports whether a reboot is required; read it after the installation has finished.
        /// </summary>
        bool NeedReboot { get; }

        #endregion

        /// <summary>
        /// Prepares the complete installation in such a way, that resources are set up for the installation.
        /// </summary>        
        /// <param name="projectInfo">
        /// List of <see cref="OptionInstallationInfo" /> which represents the options to be installed in the preparing phase        
        /// </param>
        void DoPrepareExecuteComplete([NotNull] IList<OptionInstallationInfo> projectInfo);
    }
}
