/*
 * Presents a kinematic machine as a diagram node and keeps its subgraph key in step with the
 * network or team of the machine's controller. The node listens to the machine itself and to its
 * current controller. A machine change first moves the controller subscription and then recomputes
 * the grouping. A controller change only recomputes the grouping.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// Node view model for kinematics.
    /// </summary>
    public sealed class KinematicMachineNodeViewModel : NodeViewModel
    {
        /// <summary>
        /// The controller whose ObjectChanged event is currently handled, tracked separately so the
        /// handler can be moved when the machine's controller changes.
        /// </summary>
        private IDeviceController registeredController;

        /// <summary>
        /// Initializes a new instance of <see cref="KinematicMachineNodeViewModel"/>.
        /// </summary>
        /// <param name="owner">The <see cref="CellConfigurationViewModel"/>.</param>
        /// <param name="kinematicMachine">The modelled <see cref="IKinematicMachine"/>.</param>
        public KinematicMachineNodeViewModel(CellConfigurationViewModel owner, IKinematicMachine kinematicMachine) : base(owner, kinematicMachine)
        {
            IsSubGraph = false;

            KinematicMachine = kinematicMachine;
            kinematicMachine.ObjectChanged += OnMachineChanged;

            SetGroupInfo();
            RefreshControllerSubscribe();
        }

        /// <summary>
        /// The modelled <see cref="IKinematicMachine"/>.
        /// </summary>
        public IKinematicMachine KinematicMachine { get; private set; }

        /// <inheritdoc />
        public override bool IsRobot => KinematicMachine != null && KinematicMachine.IsRobot;

        /// <summary>
        /// <see cref="ModuleViewModel.DeviceController"/>
        /// </summary>
        public override IDeviceController DeviceController
        {
            // Uses the controller of the first kinematic between world and this machine, falling
            // back to the machine's own controller. This can differ from
            // KinematicMachine.Controller, which the grouping uses.
            get { return (KinematicMachine.GetFirstKinematicBetweenWorldAnd() ?? KinematicMachine).Controller; }
        }

        /// <summary>
        /// Used in view model constructor and after editing to determine, if the node grouping information must be refreshed.
        /// </summary>
        public void SetGroupInfo()
        {
            string newSubGraphKey = string.Empty;
            IDeviceController controller = KinematicMachine.Controller;
            if (controller != null)
            {
                if (controller.Team != null)
                {
                    newSubGraphKey = GetKey(controller.Team);
                }

                // Checked after the team, so a controller with both a network and a team is
                // grouped under its network.
                if (controller.Network != null)
                {
                    newSubGraphKey = GetKey(controller.Network);
                }
            }

            // A null key from GetKey leaves the current key in place; assigning only on a change
            // avoids needless subgraph updates.
            if (newSubGraphKey != null && SubGraphKey != newSubGraphKey)
            {
                SubGraphKey = newSubGraphKey;
            }
        }

        /// <summary>
        /// <see cref="Syritia.ObjectStore.DomainObjects.DomainObject.Dispose(bool)" />
        /// </summary>
        /// 
        /// <param name="disposing">
        /// <c>true</c> if called by <see cref="IDomainObject.Dispose()" />; 
        /// otherwise <c>false</c>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is not checked, so handlers are removed on either path.
            base.Dispose(disposing);
            KinematicMachine.ObjectChanged -= OnMachineChanged;
            KinematicMachine = null;

            if (null != registeredController)
            {
                registeredController.ObjectChanged -= this.ControllerObjectChanged;
            }
            registeredController = null;
        }

        private void RefreshControllerSubscribe()
        {
            // Keeps exactly one subscription, on the machine's current controller, and does
            // nothing when that controller is unchanged.
            if (Equals(this.registeredController, KinematicMachine.Controller))
            {
                return;
            }

            if (this.registeredController != null)
            {
                this.registeredController.ObjectChanged -= ControllerObjectChanged;
            }

            this.registeredController = KinematicMachine.Controller;

            if (this.registeredController != null)
            {
                this.registeredController.ObjectChanged += ControllerObjectChanged;
            }
        }

        private void ControllerObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            this.SetGroupInfo();
        }

        private void OnMachineChanged(object sender, ObjectChangedEventArgs e)
        {
            // The subscription is moved before regrouping so that later changes of a newly
            // assigned controller are also seen.
            this.RefreshControllerSubscribe();
            this.SetGroupInfo();
        }
    }
}
