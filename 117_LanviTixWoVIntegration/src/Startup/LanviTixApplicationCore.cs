using System.IO;

namespace LanviTix.WoVIntegration.Startup
{
    using BelneVel.AFApplicationCore;
    using BelneVel.AFApplicationCore.Contracts;
    using BelneVel.AFApplicationCore.OptionHandling;
    using BelneVel.AFApplicationCore.OptionHandling.DataContracts;

    /// <summary>
    ///     Class: LanviTixApplicationCore.cs
    ///     Namespace: LanviTix.WoVIntegration
    ///     Class Description: A landalia specific integration of the application core.
    /// </summary>
    internal class LanviTixApplicationCore : ApplicationCore
    {
        private readonly OptionProfile lanviTixProfile;

        /// <summary>
        /// Relative to the framework startup path; the bracketed segment is part of the folder
        /// name.
        /// </summary>
        internal string AppDataPath { get; } = Path.Combine(TheApplication.ApplicationStartupPath, @"[AppData]\Application\WorkVisual");

        public LanviTixApplicationCore(ApplicationConfiguration configuration)
            : base(configuration)
        {
            // Created up front because the profile below points at this folder.
            string globalPackagesFolder = Path.Combine(this.AppDataPath, "OptionPackages");
            if (!Directory.Exists(globalPackagesFolder))
            {
                Directory.CreateDirectory(globalPackagesFolder);
            }

            this.lanviTixProfile = new OptionProfile(OptionProfileSelector.DefaultProfileName, globalPackagesFolder, isDefault: true);
        }

        /// <summary>
        /// Ignores command-line arguments and always selects the fixed default profile over the
        /// global packages folder.
        /// </summary>
        protected override OptionProfileSelection SelectOptionProfile(ICommandLineArguments arguments)
        {
            // The stuff after this method is used to find the right configuration files to load AddOns, Components etc.
            IOptionProfileSelector optionProfileSelector = this.GetOptionProfileSelector();
            optionProfileSelector.SetProfile(this.lanviTixProfile);

            return new OptionProfileSelection { OptionProfileSelector = optionProfileSelector };
        }
    }
}
