/*
 * Builds one KinematicNodeAdapter for each kinematic node of the given kinematic machines,
 * recording which machine the node belongs to by its position in the sequence. Every overload is a
 * lazy iterator: no adapter is built, and no argument is touched, until the result is enumerated,
 * and enumerating again builds new adapter instances. A machine without a controller (or a null
 * explicit controller) contributes no adapters. Each adapter is seeded with the node's stored
 * brake-test flag, its simulation state as computed by the checksum calculator, and whether the
 * node can be decoupled.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.WorkVisual.Contracts.BrakeTestSettings.ViewModel;
using System;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings
{
    /// <summary>
    /// Creator for KinematicNodeAdapters.
    /// </summary>
    public class KinematicNodeAdapterCreator : IKinematicNodeAdapterCreator
    {
        /// <see cref="IChecksumCalculator" />
        private readonly IChecksumCalculator checksumCalculator;

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="checksumCalculator">The checksum calculator.</param>
        public KinematicNodeAdapterCreator([NotNull] IChecksumCalculator checksumCalculator)
        {
            // Checked eagerly, unlike the iterator methods below, whose arguments are only used
            // once enumeration starts.
            if (checksumCalculator == null)
            {
                throw new ArgumentNullException("checksumCalculator");
            }

            this.checksumCalculator = checksumCalculator;
        }

        /// <see cref="IKinematicNodeAdapterCreator.CreateKinematicNodeAdapters(IEnumerable{IKinematicMachine})" />
        public IEnumerable<KinematicNodeAdapter> CreateKinematicNodeAdapters(IEnumerable<IKinematicMachine> kinematicMachines)
        {
            // Zero-based position of the machine in the input, assigned to every adapter built
            // from that machine.
            int kinematicMachineIndex = 0;
            foreach (IKinematicMachine kinematicMachine in kinematicMachines)
            {
                // Flattens the per-machine sequences into one stream, in machine order and then
                // node order.
                foreach (KinematicNodeAdapter kinematicNodeAdapter in CreateKinematicNodeAdapters(kinematicMachine, kinematicMachineIndex))
                {
                    yield return kinematicNodeAdapter;
                }

                // Advances even for machines that yielded nothing. For machines A (2 nodes), B (no
                // controller) and C (1 node), the result is two adapters with index 0 and one with
                // index 2; index 1 never appears.
                kinematicMachineIndex++;
            }
        }

        /// <see cref="IKinematicNodeAdapterCreator.CreateKinematicNodeAdapters(IKinematicMachine, int)" />
        public IEnumerable<KinematicNodeAdapter> CreateKinematicNodeAdapters(IKinematicMachine kinematicMachine, int kinematicMachineIndex)
        {
            // A machine without a controller has no context to evaluate simulation in, so it
            // yields an empty sequence rather than failing.
            if (kinematicMachine.Controller == null)
            {
                yield break;
            }

            foreach (IKinematicNode kinematicNode in kinematicMachine.KinematicNodes)
            {
                // The machine's own controller is used for every node of this machine.
                yield return CreateKinematicNodeAdaptersCore(kinematicMachine.Controller, kinematicNode, kinematicMachineIndex);
            }
        }

        /// <see cref="IKinematicNodeAdapterCreator.CreateKinematicNodeAdapters(IKinematicMachine, IDeviceController, int)" />
        public IEnumerable<KinematicNodeAdapter> CreateKinematicNodeAdapters(IKinematicMachine kinematicMachine, IDeviceController deviceController, int kinematicMachineIndex)
        {
            // Same as the previous overload, but the caller supplies the controller, so the
            // machine's Controller property is ignored.
            if (deviceController == null)
            {
                yield break;
            }

            // Any controller works here, including one that is not the machine's own.
            foreach (IKinematicNode kinematicNode in kinematicMachine.KinematicNodes)
            {
                yield return CreateKinematicNodeAdaptersCore(deviceController, kinematicNode, kinematicMachineIndex);
            }
        }

        private KinematicNodeAdapter CreateKinematicNodeAdaptersCore(IDeviceController deviceController, IKinematicNode kinematicNode, int kinematicMachineIndex)
        {
            // A new environment context is created for every node; nothing is shared between
            // adapters.
            var environmentContext = new WorkVisualEnvironmentContext(deviceController);
            // Decides whether the node's axis counts as simulated under this controller's
            // environment.
            var isSimulated = checksumCalculator.AxisIsSimulated(kinematicNode, environmentContext);
            // Reads the persisted value that SaveBrakeTestSettingsCommand later writes back under
            // the same property path.
            var isBrakeTestActivated = kinematicNode.PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated");

            // The stored flag goes into the constructor, while the machine index, simulation state
            // and decoupling capability are set through the initializer.
            return new KinematicNodeAdapter(kinematicNode, isBrakeTestActivated)
            {
                KinematicMachineIndex = kinematicMachineIndex,
                IsSimulated = isSimulated,
                IsDecouplingPossible = kinematicNode.DecouplingPossible
            };
        }
    }
}
