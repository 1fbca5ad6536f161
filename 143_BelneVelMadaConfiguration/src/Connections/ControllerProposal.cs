/*
 * Assembles a controller proposal: the proposed controller plus its controller, drive,
 * position-sensor and additional components, and whether ballast resistors must change. The public
 * constructor takes every part ready-made and fills the caches at once, so no calculation runs
 * later. The internal constructor keeps the kinematic machines, controller info, proposal info and
 * available components. Each list and the resistor flag are then computed on first access and
 * cached in their backing fields. ProposedComponents joins the four lists in a fixed order, and
 * ToString uses that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Connections.AutoConfiguration;

namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    /// Proposal for a controller, its components and package recommendation.
    /// The control accesory is NOT contained.
    /// </summary>
    public class ControllerProposal
    {
        /// <summary>
        /// Backing caches for the lazy properties: null means not yet calculated, and once a value
        /// is set it is returned unchanged on every later access.
        /// </summary>
        private Boolean? isResistorChangeRequired;
        private List<IControllerComponent> proposedComponents;
        private IList<IControllerComponent> proposedControllerComponents;
        private IList<IControllerComponent> proposedPositionSensors;
        private IList<IControllerComponent> proposedDriveComponents;
        private IList<IControllerComponent> proposedAdditionalComponents;


        /// <summary>
        /// Constructor for a changed (manually corrected by the user) proposal with the
        /// 7 distinguish parts of the proposal.
        /// </summary>
        public ControllerProposal(
            IDeviceController proposedController,
            IList<IControllerComponent> proposedControllerComponents,
            IList<IControllerComponent> proposedDriveComponents,
            IList<IControllerComponent> proposedPositionSensors,
            IList<IControllerComponent> proposedAdditionalComponents,
            Boolean isRobotPreferedPackage,
            Boolean isResistorChangeRequired)
        {
            ProposedController = proposedController;

            // Every list passed here must be non-null because its Count is read below; storing
            // them in the caches means the Calculate methods never run for instances built by this
            // constructor.
            this.proposedControllerComponents = proposedControllerComponents;
            this.proposedDriveComponents = proposedDriveComponents;
            this.proposedPositionSensors = proposedPositionSensors;
            this.proposedAdditionalComponents = proposedAdditionalComponents;
            IsRobotPreferedPackage = isRobotPreferedPackage;
            this.isResistorChangeRequired = isResistorChangeRequired;

            // The order is controller, drive, position sensors, additional, the same as in
            // CalculateProposedComponents, and the capacity is the exact total.
            proposedComponents = new List<IControllerComponent>(
                proposedControllerComponents.Count+
                proposedDriveComponents.Count+
                proposedPositionSensors.Count+
                proposedAdditionalComponents.Count);

            proposedComponents.AddRange(proposedControllerComponents);
            proposedComponents.AddRange(proposedDriveComponents);
            proposedComponents.AddRange(proposedPositionSensors);
            proposedComponents.AddRange(proposedAdditionalComponents);
        }

        /// <summary>
        /// Constructor to create a proposal with all additional informations.
        /// </summary>
        internal ControllerProposal(
            ICollection<KinematicMachineInfo> kinematicMachines,
            ControllerInfo controller,
            ProposalInfo proposal,
            ICollection<IControllerComponent> availableComponents)
        {
            KinematicMachines = kinematicMachines;
            Controller = controller;
            Proposal = proposal;
            AvailableComponents = availableComponents;
            // Controller must be non-null here, and Proposal is dereferenced on the next line, so
            // both inputs are required.
            ProposedController = Controller.Controller;
            // Only a package that is both the robot's preferred one and an exact match counts; a
            // preferred but inexact package gives false.
            IsRobotPreferedPackage = Proposal.DrivePackage.IsRobotPreferedPackage && Proposal.DrivePackage.IsRobotExactMatchPackage;
        }

        /// <summary>
        /// Gets the controller of this proposal.
        /// </summary>
        public IDeviceController ProposedController { get; }

        /// <summary>
        /// Gets all components of this proposals. May differ from the components of
        /// <see cref="ProposedController"/>!
        /// </summary>
        public IList<IControllerComponent> ProposedComponents => proposedComponents ?? (proposedComponents = CalculateProposedComponents());

        /// <summary>
        /// Gets all controller components of this proposal. May differ from the 
        /// controller components of the proposed controller <see cref="ProposedController"/>!
        /// </summary>
        public IList<IControllerComponent> ProposedControllerComponents => proposedControllerComponents ?? (proposedControllerComponents = CalculateControllerComponents());

        /// <summary>
        /// Gets all drive components proposed.
        /// </summary>
        public IList<IControllerComponent> ProposedDriveComponents => proposedDriveComponents ?? (proposedDriveComponents = CalculateDriveComponents());

        /// <summary>
        /// Gets all position sensors proposed.
        /// </summary>
        public IList<IControllerComponent> ProposedPositionSensors => proposedPositionSensors ?? (proposedPositionSensors = CalculatePositionSensors());

        /// <summary>
        /// Gets all additional components particularly proposed for this proposal.
        /// </summary>
        public IList<IControllerComponent> ProposedAdditionalComponents => proposedAdditionalComponents ?? (proposedAdditionalComponents = CalculateAdditionalComponents());

        /// <summary>
        /// Gets a flag indicating whether the selected controller requires the drive and mass forces 
        /// of the components selected for this proposal will replace it's current ballast resistors.
        /// </summary>
        public Boolean IsResistorChangeRequired
        {
            // With the internal constructor the flag is computed on the first read and cached; the
            // public constructor has already stored a value.
            get {
                if (isResistorChangeRequired == null) {
                    isResistorChangeRequired = CalculateIsResistorChangeRequired();
                }

                return isResistorChangeRequired.Value;
            } 
        }

        /// <summary>
        /// Gets a flag indicating wheter this proposal was created by selecting the robot's preferred package.
        /// </summary>
        public bool IsRobotPreferedPackage { get; }

        /// <summary>
        /// These four are set only by the internal constructor and are the inputs that every
        /// Calculate method reads.
        /// </summary>
        private ICollection<KinematicMachineInfo> KinematicMachines { get; }

        private ControllerInfo Controller { get; }

        private ProposalInfo Proposal { get; }

        private ICollection<IControllerComponent> AvailableComponents { get; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ProposedController.DisplayName);
            // With components A and B this yields "Ctrl with A, B."; with no components the result
            // is just the controller name, without a period.
            if (ProposedComponents.Count > 0)
            {
                sb.Append(" with " + ProposedComponents[0].DisplayName);
                for (int i = 1; i < ProposedComponents.Count; i++)
                {
                    sb.Append(", " + ProposedComponents[i].DisplayName);
                }
                sb.Append(".");
            }
            return sb.ToString();
        }

        private Boolean CalculateIsResistorChangeRequired()
        {
            // Uses the same call and arguments as the check that gates the resistor replacement in
            // CalculateControllerComponents, so the flag reports whether that replacement was
            // applied.
            return !Controller.CouldHandleRequiredResistorPower(Proposal.DrivePackage, false);
        }

        private List<IControllerComponent> CalculateProposedComponents()
        {
            // Reading each property here triggers its own calculation and caches it, if that has
            // not happened yet.
            List<IControllerComponent> components =
                new List<IControllerComponent>(
                    ProposedControllerComponents.Count+
                    ProposedDriveComponents.Count+
                    ProposedPositionSensors.Count+
                    ProposedAdditionalComponents.Count);

            components.AddRange(ProposedControllerComponents);
            components.AddRange(ProposedDriveComponents);
            components.AddRange(ProposedPositionSensors);
            components.AddRange(ProposedAdditionalComponents);

            return components;
        }

        private IList<IControllerComponent> CalculateControllerComponents()
        {
            // ToList makes a new list, so the additions and removals below leave the controller's
            // own component collection unchanged.
            List<IControllerComponent> result = Controller.Controller.ControllerComponents.ToList();

            if (Proposal.DrivePackage.State == DrivePackageCombinationState.DrivableWithDriveBox)
            {
                // One default ballast resistor is added for each entry in
                // DriveBoxRequiredBallastResistor. If the name is not among the available
                // components, nothing is added.
                for (Int32 i = 0; i < Proposal.DrivePackage.DriveBoxRequiredBallastResistor.Count; i++)
                {
                    // The lookup does not depend on i and returns the same instance on every pass,
                    // so two required entries add two references to one object.
                    IControllerComponent resistor = AvailableComponents.FirstOrDefault(x => x.Name == Controller.DriveBox.DefaultBallastResistor);
                    if (resistor != null)
                    {
                        result.Add(resistor);
                    }
                }
            }

            // When the controller cannot handle the package's resistor power, every component
            // typed BallastResistorPack is dropped, including any added by the loop above that
            // carry this type. The resistors that GetResistors returns take their place.
            if (!Controller.CouldHandleRequiredResistorPower(Proposal.DrivePackage, false))
            {
                result.RemoveAll(c => c.ComponentType == "BallastResistorPack");
                result.AddRange(Controller.GetResistors(Proposal.DrivePackage));
            }

            return result;
        }

        private IList<IControllerComponent> CalculatePositionSensors()
        {
            // Produces one entry per position sensor info, in the proposal's order.
            return Proposal.PositionSensors.Select(c => c.Component).ToList();
        }

        private List<IControllerComponent> CalculateDriveComponents()
        {
            // Flattens the components of all drive packages in package order; 6 is only the
            // initial capacity.
            List<IControllerComponent> result = new List<IControllerComponent>(6);
            foreach (DrivePackageInfo drivePackage in Proposal.DrivePackage.DrivePackages)
            {
                result.AddRange(drivePackage.AllComponents.Select(c => c.Component));
            }
            return result;
        }

        private List<IControllerComponent> CalculateAdditionalComponents()
        {
            // The result holds controller-level additions first, then for each machine its
            // position trackers and its own additions, and finally the force sensors.
            List<IControllerComponent> result = new List<IControllerComponent>(3);
            foreach (String additionalComponent in Controller.AdditionalComponents)
            {
                // Names that match no available component are skipped without error.
                IControllerComponent component = SearchComponentByName(additionalComponent);
                if (component != null)
                {
                    result.Add(component);
                }
            }

            // Looked up once; if no available component has type PositionTracker, no trackers are
            // added for any machine.
            IControllerComponent positionTrackerPrototype = AvailableComponents.FirstOrDefault(c => c.ComponentType == "PositionTracker");
            foreach (KinematicMachineInfo motionGroup in KinematicMachines)
            {
                if (positionTrackerPrototype != null)
                {
                    // Adds the same prototype instance PositionTrackerCount times, so a count of 3
                    // adds it three times and a count of 0 adds none.
                    for (Int32 i = 1; i <= motionGroup.PositionTrackerCount; i++)
                    {
                        result.Add(positionTrackerPrototype);
                    }
                }
                foreach (String additionalComponent in motionGroup.AdditionalComponents)
                {
                    IControllerComponent component = SearchComponentByName(additionalComponent);
                    if (component != null)
                    {
                        result.Add(component);
                    }
                }
            }

            foreach (ComponentInfo forceSensor in Proposal.ForceSensors)
            {
                // Force sensor components are taken directly from the proposal, without a lookup
                // in AvailableComponents.
                result.Add(forceSensor.Component);
            }

            return result;
        }

        private IControllerComponent SearchComponentByName(String additionalComponent)
        {
            // An exact Name match wins, and SimpleName is compared only when no Name matches.
            // Either way the first match in AvailableComponents is returned, or null if there is
            // none.
            return AvailableComponents.FirstOrDefault(a => a.Name == additionalComponent) ??
                   AvailableComponents.FirstOrDefault(a => a.SimpleName() == additionalComponent);
        }
    }
}
