using Syritia.ObjectStore;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters.LinearUnit;
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.ProjectObjectsMediators
{
    /// <summary>
    /// Mediates linear unit and tender properties from the robot controller
    /// </summary>
    /// <seealso cref="MediatorBase" />
    internal class LinearUnitMediator : MediatorBase
    {
        private readonly IKinematicMachine kinematicMachine;
        private readonly ISimComponent simComponent;
        private readonly ILinearUnitConfigurationService linearUnitConfigurationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearUnitMediator" /> class.
        /// </summary>
        /// <param name="kinematicMachine">The machine.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="simComponent">The simulation component</param>
        /// <param name="application">The simulations application handle.</param>
        /// <param name="madaServicesFactory">The mada services factory.</param>
        internal LinearUnitMediator(IKinematicMachine kinematicMachine,
                                    ISimComponent simComponent,
                                    IApplication application,
                                    IObjectStore objectStore,
                                    IMadaServicesFactory madaServicesFactory)
            : base(application, objectStore)
        {
            this.kinematicMachine = kinematicMachine;
            this.simComponent = simComponent;
            linearUnitConfigurationService = madaServicesFactory.GetLinearUnitConfigurationProvider(kinematicMachine);
        }

        /// <summary>
        /// Applies the synchronization values from the simulation component.
        /// </summary>
        internal override void ApplySimValuesToObjectStore()
        {
            // A configuration is created on first use, so the pedestal and tender settings always
            // have a target.
            var lineConfig = linearUnitConfigurationService.GetCurrentConfiguration() ?? linearUnitConfigurationService.CreateConfiguration();

            var pedestalHeight = GetPedestalHeight(simComponent);
            // May be null when every pedestal is lower than the height. The height is still
            // stored, with a null series and zero weight.
            var pedestal = GetBestMatchingPedestal(pedestalHeight);
            lineConfig.Pedestal.Value = new PedestalStruct()
            {
                Height = pedestalHeight,
                Series = pedestal?.Series,
                Weight = pedestal?.Weight?.Value ?? 0
            };

            var tenders = lineConfig.Tenders.Tenders;

            // A missing Tender_Distance property is read as 0 and clears all tenders. A positive
            // distance keeps existing tenders and adds one only when there are none.
            if (simComponent.GetPropertyValue("Tender_Distance", 0.0) > 0)
            {
                // add a tender when none exists
                if (!tenders.Any())
                {
                    var newTender = tenders.AddNew("1");
                    newTender.Weight.Value = linearUnitConfigurationService.GetTenderCarriageWeight();
                }
            }
            else
                tenders.Clear();

            var isMirrored = simComponent.GetPropertyValue("Mirrored", false);
            // RackPosition holds the inverse of the mirror flag.
            kinematicMachine.PropertiesRoot.SetValue("RackPosition", !isMirrored);

            // Set the gearbox ratio based on mirror state
            var gearRatioProperties = kinematicMachine.RootNode.PropertiesRoot.Nodes["Mada"].Nodes["Krc"].Nodes["MotorAxisGearRatio"];
            var value = gearRatioProperties.GetValue<int>("N");
            // Only the sign of N carries the mirror state; its size is kept. For example, N = 5
            // becomes -5 when mirrored and 5 otherwise. An N of 0 stays 0, so the mirror state is
            // lost.
            gearRatioProperties.SetValue("N", (isMirrored ? -1 : 1) * Math.Abs(value));
        }

        /// <summary>
        /// The exact height wins. Otherwise the first taller pedestal in service order is taken,
        /// which is the next size up only if the list is sorted by height.
        /// </summary>
        private IPedestal GetBestMatchingPedestal(int pedestalHeight) =>
            // Search for a pedestal with heights where pedestalHeight <= pedestal.Height.Value
            // ensures that the exact match or next bigger pedestal is selected.
            linearUnitConfigurationService.GetAllPedestals().FirstOrDefault(p => p.Height.Value == pedestalHeight) ??
            linearUnitConfigurationService.GetAllPedestals().FirstOrDefault(p => p.Height.Value > pedestalHeight);

        private static int GetPedestalHeight(IPropertyContainer propertyContainer)
        {
            // The plural name is tried before the singular one.
            var pedestalProperty = propertyContainer.GetProperty("Pedestals")
                ?? propertyContainer.GetProperty("Pedestal");

            // The value is cast directly to int, so the property must hold an int; a missing
            // property gives height 0.
            return (int)(pedestalProperty?.Value ?? 0);
        }

        /// <summary>
        /// Linear unit data flows only from the simulation to the store.
        /// </summary>
        internal override void ApplyObjectStoreValuesToSim(bool overwriteSceneInfo)
        {
        }
    }
}
