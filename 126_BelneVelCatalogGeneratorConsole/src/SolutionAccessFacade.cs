/*
 * Opens, exposes and closes a solution through services taken from the service provider.
 * IAtomsServices and ICommandProvider are resolved on first use and cached in fields. OpenSolution
 * runs the IOpenSolutionCommand and keeps its Solution, and CloseSolution closes that solution if
 * it is open and then clears the reference. Disposal runs the base logic first and then
 * CloseSolution, and GetOptionList returns the local device controller's options.
 */
using BelneVel.Common.Configuration;
using BelneVel.MadaConfiguration;

namespace BelneVel.CatalogGeneratorConsole
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore.Model;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.CatalogGeneratorConsole.Configuration;
    using BelneVel.CatalogGeneratorConsole.Interfaces;
    using BelneVel.AtomsServices;
    using BelneVel.MadaConfiguration.KrcTypes;
    using AtomsServicesInterfaces;
    using CoreUtil;
    using Atoms.Device;
    using AtomsServices.Commands;

    public class SolutionAccessFacade : LightWeightService, ISolutionAccessFacade
    {
        private IAtomsServices atomsServices;
        private ICommandProvider commandProvider;

        public SolutionAccessFacade(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public ISolution Solution { get; private set; }

        private IAtomsServices AtomsServices
        {
            get
            {
                // The ?? operator resolves the service once. If the lookup yields null, it is
                // tried again on the next access.
                return this.atomsServices ?? (this.atomsServices = this.ServiceProvider.GetServiceSafe<IAtomsServices>());
            }
        }

        private ICommandProvider CommandProvider
        {
            get
            {
                return this.commandProvider ?? (this.commandProvider = this.ServiceProvider.GetServiceSafe<ICommandProvider>());
            }
        }

        public void CloseSolution()
        {
            if (this.Solution != null && this.Solution.IsOpen)
            {
                this.Solution.Close();
            }
            // The reference is cleared even when the solution was not open, so repeated calls and
            // disposal after CloseSolution do no harm.
            this.Solution = null;
        }

        public IEnumerable<IOptionDescription> GetOptionList()
        {
            // ToList takes a snapshot, so later changes to the controller's options do not show in
            // the returned sequence.
            return this.AtomsServices.LocalDeviceController.Options.ToList();
        }

        public void OpenSolution(string path)
        {
            var openSolutionCommand = this.CommandProvider.GetCommand<IOpenSolutionCommand>();
            openSolutionCommand.Execute(path);

            // Solution is replaced by whatever the command reports, without touching any solution
            // held before.
            this.Solution = openSolutionCommand.Solution;
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            this.CloseSolution();
        }
    }
}
