using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Defines the interface of a user tech handling action factory.
    /// </summary>
    public interface IUserTechHandlingActionFactory
    {
        #region Public methods

        /// <summary>
        /// Creates a new <see cref="UserTechHandlingAction"/>.
        /// </summary>
        /// <param name="dataContext">The <see cref="OptionActionDataContext"/> instance.</param>
        /// <param name="operationContext">The <see cref="IOptionActionOperationContext"/> instance.</param>
        /// <param name="installationAction">The <see cref="InstallationAction"/>.</param>
        /// <param name="kopFileTargetProvider">The <see cref="IKopFileTargetProvider"/> instance.</param>
        /// <param name="userTechFiles">The user tech <see cref="FileElementInfo"/> instances.</param>
        UserTechHandlingAction Create(
            OptionActionDataContext dataContext,
            IOptionActionOperationContext operationContext,
            InstallationAction installationAction,
            IKopFileTargetProvider kopFileTargetProvider,
            IEnumerable<FileElementInfo> userTechFiles);

        #endregion
    }
}
