/*
 * Decides whether a package element belongs to the CONFIG handler and builds the install actions
 * for it. An element is claimed when its install sequence is copy, copyonlyonce or delete and its
 * action parameter is non-empty and passes IsConfigPath. The action list it builds holds the base
 * file handler's actions followed by one critical-parameters action. That action gets the
 * ICriticalParametersManager passed to the constructor.
 */
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Logging;
using System;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.Installer
{
    public class ConfigPackageElementHandlerBase : FilePackageElementHandler
    {
        private readonly ICriticalParametersManager criticalParametersManager;

        protected ConfigPackageElementHandlerBase([NotNull]ICriticalParametersManager criticalParametersManager)
        {
            if (criticalParametersManager == null)
            {
                throw new ArgumentNullException("criticalParametersManager");
            }

            this.criticalParametersManager = criticalParametersManager;
            // Set here instead of being passed in, so every subclass reports CONFIG as its element
            // type.
            ElementType = "CONFIG";
        }

        public override IList<InstallAction> CreateInstallationActions(IList<PackageElementInfo> infos,
                                                                       IInstallationSession session)
        {
            // The capacity is only a hint. The list always ends up one longer than whatever the
            // base returns.
            var installActions = new List<InstallAction>(infos.Count);
            installActions.AddRange(base.CreateInstallationActions(infos, session));

            // Appended after all file actions in this list, and a new instance is made on each
            // call.
            installActions.Add(new CriticalParametersCopyAction(criticalParametersManager));
            return installActions;
        }

        public override bool IsResponsibleForElement(PackageElementInfo elementInfo, IInstallationSession session)
        {
            if (elementInfo == null)
            {
                throw new ArgumentNullException("elementInfo");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            string install;
            elementInfo.Manifest.GetInstallSequence(out install);

            // The comparisons are case-sensitive. Any other install sequence, or none, falls
            // through to false without reading the action parameter.
            if (install == "copy" ||
                install == "copyonlyonce" ||
                install == "delete")
            {
                try
                {
                    var actionParameter = elementInfo.Manifest.ActionParameter;
                    if (string.IsNullOrEmpty(actionParameter) || !IsConfigPath(actionParameter))
                    {
                        return false;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    // A failure while reading or checking the action parameter is logged, and the
                    // element is then treated as not handled instead of being rethrown.
                    Log(LoggingCategory.Error,
                        "ConfigPackageElementHandler could not process element: " + elementInfo.Manifest, 0);
                    LogError(ex);
                }
            }

            return false;
        }
    }
}
