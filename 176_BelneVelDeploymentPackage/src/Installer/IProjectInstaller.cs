using System;
using System.Collections.Generic;

using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;


namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Provides methodes for installing packages.
    /// </summary>
    public interface IProjectInstaller : IDisposable
    {

        /// <summary>
        /// Occurs when installation progress has changed.
        /// </summary>
        event EventHandler<InstallerProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Gets or sets the IoC builder.
        /// </summary>
        /// <value>The current IoC builder.</value>
        IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Sets the project to active project.
        /// </summary>
        void Activate();

        /// <summary>
        /// Finalizes all installation actions after valid installation.
        /// </summary>
        void Commit();

        /// <summary>
        /// Installs the given package file.
        /// </summary>
        /// <param name="projectInfo">The path to the installation package.</param>
        void Install(ProjectInfo projectInfo);

        /// <summary>
        /// Prepares the complete installation.
        /// </summary>
        /// <param name="projectInfo">The path to the installation package.</param>
        IEnumerable<ModificationBase> Prepare(ProjectInfo projectInfo);

        /// <summary>
        /// Overload with a flag for an initial factory setup. It is passed on to the compatibility
        /// check.
        /// </summary>
        IEnumerable<ModificationBase> Prepare(ProjectInfo projectInfo, bool factorySetup);

        /// <summary>
        /// Compensates the installation after installation failes.
        /// </summary>
        void Rollback();

    }

}
