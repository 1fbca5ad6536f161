using System;
using System.IO;
using BelneVel.Common.Configuration;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// Installs the safety network file (SAFEDEV.SAF). Activating it needs the network
    /// configuration right; after the copy the controller is told the checksum of the new network.
    /// </summary>
    public class SafetyNetworkInstallAction : SafetyCopyAction
    {
        private readonly IControllerInteraction controllerInteraction;
        private readonly KRCInstallationType installationType;

        public SafetyNetworkInstallAction(PackageElementInfo elementInfo, IControllerInteraction controllerInteraction,
            KRCInstallationType installationType, string targetRootDirectory)
            : base(elementInfo, targetRootDirectory)
        {
            this.controllerInteraction = controllerInteraction;
            this.installationType = installationType;
            this.RequiredRight = "SafetyConfig.RequiredNetworkConfigActivationRight";
            elementInfo.Manifest.SubCategory = "SafetyConfig#SafetyNetworkInstallCategory";
        }

        public override void Execute(IInstallationSession environment)
        {
            base.Execute(environment);

            // Office installations have no safety controller to report the checksum to.
            if (this.installationType == KRCInstallationType.Office || this.controllerInteraction == null || !this.controllerInteraction.Available)
            {
                return;
            }

            using (var reader = new BinaryReader(File.OpenRead(this.ElementPath)))
            {
                var header = new Common.SafFileSerializer.CommonFileHeader();
                header.ReadBinary(reader);
                this.controllerInteraction.SetSafetyNetworkChecksum(header.Crc);
            }
        }
    }
}
