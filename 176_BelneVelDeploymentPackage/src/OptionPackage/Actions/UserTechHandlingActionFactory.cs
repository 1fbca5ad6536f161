/*
 * Creates a UserTechHandlingAction. It uses the KOP container's option name as the identifier and
 * sets the update flag when the container's own installation action is Update.
 */
using System.Collections.Generic;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class UserTechHandlingActionFactory : IUserTechHandlingActionFactory
    {
        public UserTechHandlingAction Create(OptionActionDataContext dataContext, IOptionActionOperationContext operationContext, InstallationAction installationAction,
                                             IKopFileTargetProvider kopFileTargetProvider, IEnumerable<FileElementInfo> userTechFiles)
        {
            // The installationAction argument, not the container's, decides which children are
            // built.
            return new UserTechHandlingAction(installationAction, userTechFiles, dataContext.KopFileContainer.InstallationAction == OptionPackage.InstallationAction.Update, dataContext.KrcDirectory,
                                              dataContext.KopFileContainer.OptionName, operationContext.ControllerOptionRegistryAccess, kopFileTargetProvider);
        }
    }
}
