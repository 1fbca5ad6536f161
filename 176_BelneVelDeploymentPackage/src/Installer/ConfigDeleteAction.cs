/*
 * Delete action that targets the controller's config directory. On initialization it asks the
 * installation session for a reconfiguration when the modification is anything other than an add.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Contracts.Deployment;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.Installer
{
    public class ConfigDeleteAction : DeleteAction
    {
        public ConfigDeleteAction(PackageElementInfo elementInfo, int sequence)
            : base(elementInfo, sequence)
        {
            // Resolves a CONFIG:\ symbol in Args to the absolute config directory, and FilePath
            // mirrors the result.
            ElementPath = FilePackageElementHandler.ExpandSymbolToAbsolutePath(@"CONFIG:\", @"c:\krc\roboter\config\", Args);

            FilePath = ElementPath;
        }


        public override void Initialize(IInstallationSession environment)
        {
            base.Initialize(environment);
            if (IsReconfigurationRequested(Modification, ElementInfo))
            {
                WriteInfoToAllLogs("[{0}]\tAction Requests reconfiguration: '{1}'.", 13, Name, this.ToString());
                environment.SetReconfigRequested();
            }
        }

        private static bool IsReconfigurationRequested(ModificationType modification, PackageElementInfo elementInfo)
        {
            // The config directory may be named by absolute path or by symbol, in any letter case.
            // Both require the modification to differ from Add, so an Add never requests
            // reconfiguration.
            return modification != ModificationType.Add && (elementInfo.Manifest.ActionParameter.IndexOf(@"c:\krc\roboter\config\", StringComparison.InvariantCultureIgnoreCase) != -1 ||
                                                            elementInfo.Manifest.ActionParameter.IndexOf(@"Config:\", StringComparison.InvariantCultureIgnoreCase) != -1);
        }
    }
}
