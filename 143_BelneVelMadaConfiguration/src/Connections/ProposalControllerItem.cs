/*
 * Builds one controller-level entry of a proposal tree by comparing a proposed controller with the
 * existing device controller, if there is one. The constructor builds a header from the proposed
 * component types and sets the item's state to Added, Replaced or Unchanged. GetChildren runs
 * lazily through the base class. It pairs each visible existing component with a proposed one by
 * display-name prefix and labels the components left over. StateCounter then counts the children
 * by state once, and ChangeEffort weights those counts so that proposals can be compared.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Media;
    using AtomsServices.ExtensionMethods;
    using Atoms;
    using Atoms.Device;
    using Interfaces;
    using Properties;

    public sealed class ProposalControllerItem : ProposalItem
    {
        private readonly ControllerProposal controllerProposal;
        private readonly IDeviceController deviceController;
        private readonly IMadaServices madaService;
        /// <summary>
        /// Filled on the first read of StateCounter and never refreshed, so it reflects the
        /// children as they were first built.
        /// </summary>
        private Dictionary<ProposalItemState, int> stateCounter;

        /// <summary>
        /// Uses a proposal count of 1 and a header that lists drive components only.
        /// </summary>
        public ProposalControllerItem(IMadaServices madaService, IDeviceController deviceController, ControllerProposal controllerProposal) : this(madaService, deviceController, controllerProposal, 1)
        {
        }

        public ProposalControllerItem(IMadaServices madaService, IDeviceController deviceController, ControllerProposal controllerProposal, int proposalCount) : this(madaService, deviceController, controllerProposal, proposalCount, ProposalHeaderType.DriveComponents)
        {
        }

        public ProposalControllerItem(IMadaServices madaService, IDeviceController deviceController, ControllerProposal controllerProposal, int proposalCount, ProposalHeaderType headerType)
        {
            this.madaService = madaService;
            this.deviceController = deviceController;
            this.controllerProposal = controllerProposal;

            // Joins the drive component types with ", " between them; for types A and B the
            // builder holds "A, B".
            var builder = new StringBuilder();
            foreach (var component in controllerProposal.ProposedDriveComponents)
            {
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }

                builder.Append(component.ComponentType);
            }

            // Position sensor types are appended only for this header type, and each one is
            // written after a ", " separator.
            if (headerType == ProposalHeaderType.DriveAndPositionSensorComponents)
            {
                foreach (var positionSensor in controllerProposal.ProposedPositionSensors)
                {
                    builder.Append(", ");
                    builder.Append(positionSensor.ComponentType);
                }
            }

            // For a proposal count of 2 and types A and B, the header is "2. ", then the Proposal
            // resource text, then " (A, B)".
            this.ProposalHeader = proposalCount + ". " + Resources.Proposal + " (" + builder + ")";

            // With no existing controller, the whole proposal is new. Otherwise the controller
            // types are compared to tell a replacement from a kept controller, and only a
            // replacement records the old display name.
            if (deviceController == null)
            {
                this.State = ProposalItemState.Added;
                this.Name = this.controllerProposal.ProposedController.DisplayName;
            }
            else
            {
                if (deviceController.ControllerType != controllerProposal.ProposedController.ControllerType)
                {
                    this.State = ProposalItemState.Replaced;
                    this.Name = this.controllerProposal.ProposedController.DisplayName;
                    this.OldName = deviceController.DisplayName;
                }
                else
                {
                    this.State = ProposalItemState.Unchanged;
                    this.Name = deviceController.DisplayName;
                }
            }
        }

        public int AddedCount
        {
            get
            {
                return this.StateCounter[ProposalItemState.Added];
            }
        }

        public ControllerProposal ControllerProposal
        {
            get
            {
                return this.controllerProposal;
            }
        }

        public int DeletedCount
        {
            get
            {
                return this.StateCounter[ProposalItemState.Deleted];
            }
        }

        public string ProposalHeader { get; }

        public int ReplacedCount
        {
            get
            {
                return this.StateCounter[ProposalItemState.Replaced];
            }
        }

        public int UnchangedCount
        {
            get
            {
                return this.StateCounter[ProposalItemState.Unchanged];
            }
        }

        /// <summary>
        /// A replaced controller costs 10, each replaced child 2, and each deleted or added child
        /// 1; unchanged children cost nothing. Example: a replaced controller with 2 deleted and 3
        /// added children gives 10 + 0 + 2 + 3 = 15.
        /// </summary>
        public int ChangeEffort
        {
            get
            {
                var effort = 0;
                if (this.State == ProposalItemState.Replaced)
                {
                    effort += 10;
                }

                effort += this.ReplacedCount * 2 + this.DeletedCount + this.AddedCount;

                return effort;
            }
        }

        /// <summary>
        /// Reading this property forces Children to be built.
        /// </summary>
        private IDictionary<ProposalItemState, int> StateCounter
        {
            get
            {
                if (this.stateCounter == null)
                {
                    // Every enum value starts at 0, so the count properties never miss a key.
                    // Distinct stops ToDictionary from throwing if two enum names share a value.
                    // The grouping then overwrites the counts for the states that are present.
                    this.stateCounter = Enum.GetValues(typeof(ProposalItemState)).Cast<ProposalItemState>().Distinct().ToDictionary(t => t, t => 0);
                    foreach (var children in this.Children.GroupBy(c => c.State))
                    {
                        this.stateCounter[children.Key] = children.Count();
                    }
                }

                return this.stateCounter;
            }
        }

        /// <summary>
        /// The controller type and the state are joined with no separator between them. Computing
        /// ChangeEffort here also builds the children.
        /// </summary>
        public override string ToString()
        {
            return this.controllerProposal.ProposedController.ControllerType + this.State + ", " + this.ProposalHeader + string.Format(", ChangeEffort ={0}", this.ChangeEffort);
        }

        /// <summary>
        /// Components whose access rights include any right of mode None are skipped. A visible
        /// existing component that has a matching proposed one appears as that proposed component,
        /// marked unchanged. An unmatched one is marked deleted if it is one of the removable kinds
        /// and kept otherwise. Proposed components that were never matched are added at the end.
        /// </summary>
        protected override IList<ProposalItem> GetChildren()
        {
            var list = new List<ProposalItem>();
            // Without an existing controller, every proposed component is listed as added.
            if (this.deviceController == null)
            {
                foreach (var component in this.controllerProposal.ProposedComponents)
                {
                    list.Add(new ProposalComponentItem(component, ProposalItemState.Added));
                }
            }

            if (this.deviceController != null)
            {
                // Working on a copy lets matched entries be removed, so each proposed component is
                // paired with at most one existing component, and only the unmatched ones remain
                // for the loop that adds them.
                var proposedComponentsClone = this.controllerProposal.ProposedComponents.ToList();
                foreach (var originalComponent in this.deviceController.ControllerComponents)
                {
                    if (ComponentIsVisible(originalComponent))
                    {
                        var proposedComponent = GetProposedComponent(originalComponent, proposedComponentsClone);
                        if (proposedComponent != null)
                        {
                            list.Add(new ProposalComponentItem(proposedComponent, ProposalItemState.Unchanged));
                        }
                        else
                        {
                            if (this.HasToBeRemoved(originalComponent))
                            {
                                list.Add(new ProposalComponentItem(originalComponent, ProposalItemState.Deleted));
                            }
                            else
                            {
                                list.Add(new ProposalComponentItem(originalComponent, ProposalItemState.Unchanged));
                            }
                        }
                    }
                }

                foreach (var component in proposedComponentsClone)
                {
                    list.Add(new ProposalComponentItem(component, ProposalItemState.Added));
                }
            }

            return list;
        }

        /// <summary>
        /// Lists the component kinds that are marked deleted when no proposed component matches
        /// them. The checks stop at the first true result, so the service is not asked again once a
        /// kind matches.
        /// </summary>
        private bool HasToBeRemoved(IControllerComponent originalComponent)
        {
            return this.madaService.IsSupply(originalComponent) || this.madaService.IsServo(originalComponent) || this.madaService.IsPositionSensor(originalComponent) || this.madaService.IsBallastResistor(originalComponent) || IsCibOrSionCib(originalComponent) || IsEmd(originalComponent);
        }

        protected override ImageSource GetImage()
        {
            return this.controllerProposal.ProposedController.GetImageSource();
        }

        /// <summary>
        /// Reads the image of the existing controller, which is only present for items built with a
        /// device controller.
        /// </summary>
        protected override ImageSource GetOldImage()
        {
            return this.deviceController.GetImageSource();
        }

        /// <summary>
        /// A component is visible only when none of its access rights has mode None. A component
        /// with no access rights counts as visible, because All is true for an empty sequence.
        /// </summary>
        private static bool ComponentIsVisible(IControllerComponent controllerComponent)
        {
            return controllerComponent.AccessRights.ToArray().All(r => r.Mode != BelneVel.Atoms.AccessRightMode.None);
        }

        /// <summary>
        /// Takes the first proposed component whose display name is a prefix of the original's,
        /// using culture-sensitive StartsWith; for example, original "Servo 1" matches proposed
        /// "Servo". The match is removed from the list so that later originals cannot reuse it. A
        /// null original name never matches.
        /// </summary>
        private static IControllerComponent GetProposedComponent(IControllerComponent originalComponent, IList<IControllerComponent> proposedComponentsClone)
        {
            var originalName = originalComponent.DisplayName;
            var index = 0;
            IControllerComponent found = null;
            foreach (var component in proposedComponentsClone)
            {
                if (originalName != null && originalName.StartsWith(component.DisplayName))
                {
                    found = component;
                    break;
                }

                index++;
            }

            if (found != null)
            {
                proposedComponentsClone.RemoveAt(index);
            }

            return found;
        }

        /// <summary>
        /// A null type counts as neither. Matching ignores case, so "cib-x" also qualifies.
        /// SION-CIB is checked separately because that prefix does not start with CIB.
        /// </summary>
        private static bool IsCibOrSionCib(IControllerComponent component)
        {
            if (component.ComponentType == null)
            {
                return false;
            }

            return component.ComponentType.StartsWith("CIB", StringComparison.InvariantCultureIgnoreCase) ||
                   component.ComponentType.StartsWith("SION-CIB", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Unlike the CIB check, this requires the whole type to equal EMD, ignoring case.
        /// </summary>
        private static bool IsEmd(IControllerComponent component)
        {
            if (component.ComponentType == null)
            {
                return false;
            }

            return component.ComponentType.Equals("EMD", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
