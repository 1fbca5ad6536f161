namespace BelneVel.SafetyConfig.WorkVisualImpl.ScgImport
{
    using System;

    using BelneVel.Atoms.Device;
    using BelneVel.SafetyConfig.Interfaces;
    using BelneVel.SafetyConfig.Parameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// Implements the command to import a safety configuration from an scg file.
    /// </summary>
    public sealed class ImportSafetyConfigAsScgCommand
    {
        private readonly SafetyConfigHandlingComponent component;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportSafetyConfigAsScgCommand"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public ImportSafetyConfigAsScgCommand(
            SafetyConfigHandlingComponent component)
        {
            this.component = component ?? throw new ArgumentNullException(nameof(component));
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="configPath">The path to the scg file that shall be imported.</param>
        public void Handle(IDeviceController deviceController, string configPath)
        {
            // The mediator is disposed once the import is done, together with the importer created
            // from it.
            using (var mediator = this.component.WorkVisualFactory.CreateMediator(deviceController))
            {
                var madaServices = mediator.MadaServicesFactory.GetMadaServices(deviceController);

                // Cached view models are discarded before the import, so they are rebuilt from the
                // imported data afterwards.
                this.component.CleanupViewModels();

                using (var scgImport = new BelneVel.SafetyConfig.ScgImport(mediator, new AtomsElementAccess(madaServices, mediator.DeviceController)))
                {
                    scgImport.DoImport(configPath);
                }
            }
        }
    }
}
