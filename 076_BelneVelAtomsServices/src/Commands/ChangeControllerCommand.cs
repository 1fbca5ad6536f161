using System;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Replaces the controller type and settings on the existing controller object, so everything
    /// referencing it stays connected.
    /// </summary>
    public class ChangeControllerCommand : CommandBase, IChangeControllerCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeControllerCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The <see cref="IObjectStore"/> object.</param>
        public ChangeControllerCommand(IObjectStore objectStore) : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the name of the <see cref="CommandBase"/>.
        /// </summary>
        public override string CommandName
        {
            get { return "BelneVel.ChangeControllerCommand"; }
        }

        /// <summary>
        /// Gets or sets the old <see cref="IDeviceController"/>
        /// </summary>
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Gets or sets the new <see cref="IDeviceController"/>
        /// </summary>
        public IDeviceController NewDeviceController { get; set; }

        /// <summary>
        /// Executes the command using the provided parameter
        /// </summary>
        /// <param name="deviceController">The <see cref="IDeviceController"/> to be changed.</param>
        /// <param name="newDeviceController">The new <see cref="IDeviceController"/> to be used.</param>
        public void Execute(IDeviceController deviceController, IDeviceController newDeviceController)
        {
            DeviceController = deviceController;
            NewDeviceController = newDeviceController;

            Execute();
        }

        #region CommandBase members

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void DoExecute()
        {
            // Both controllers must be set, either through the properties or through Execute(old,
            // new).
            if (DeviceController == null)
            {
                throw new InvalidOperationException("Set the DeviceController property first.");
            }

            if (NewDeviceController == null)
            {
                throw new InvalidOperationException("Set the NewDeviceController property first.");
            }

            // All changes happen inside one transaction on the old controller and are committed
            // only by EndUpdate.
            using (var transaction = new OsTrans(DeviceController))
            {
                // Extract the supply voltage attribute
                int oldSupplyVoltageValue = DeviceController.GetSupplyVoltage() ?? -1;

                DeviceController.ControllerType = NewDeviceController.ControllerType;
                DeviceController.Description = NewDeviceController.Description;

                // Setting null first forces the new image to be applied even if the store compares
                // it with the old one.
                DeviceController.Image = null; // maybe there is a difference in scaling, so clear the image first
                DeviceController.Image = NewDeviceController.Image;
                DeviceController.Language = NewDeviceController.Language;


                // New controller properties win on overlap; properties and nodes only on the old
                // controller are kept.
                MergeNodes(NewDeviceController.PropertiesRoot, DeviceController.PropertiesRoot);

                // A missing or non-positive old voltage leaves whatever voltage the merge brought
                // in.
                if (oldSupplyVoltageValue > 0)
                {
                    this.ApplyDeviceControllerVoltage(this.DeviceController.PropertiesRoot, oldSupplyVoltageValue);
                }
                transaction.EndUpdate();
            }
        }

        private void ApplyDeviceControllerVoltage(IPropertiesNode destination, int supplyVoltage)
        {
            if (destination.ContainsProperty("SupportedSupplyVoltages"))
            {
                int[] supportedSupplyVoltages = destination.GetValue<int[]>("SupportedSupplyVoltages");

                // replace all 0 system variable with old landalia voltage, so that a replacement with old controller is possible again
                for (int i = 0; i < supportedSupplyVoltages.Length; i++)
                {
                    // A 0 entry is read as 400, so for example {0, 480} becomes {400, 480} and an
                    // old 400 supply can be kept.
                    supportedSupplyVoltages[i] = supportedSupplyVoltages[i] == 0 ? 400 : supportedSupplyVoltages[i];
                }

                // check if new controller supports the old supplyvoltage
                if (supportedSupplyVoltages.Contains(supplyVoltage))
                {
                    // Apply old SupplyVoltageProperty vale on new controller
                    destination.SetValue("SupplyVoltage", supplyVoltage);
                }
            }
        }
        #endregion

        /// <summary>
        /// Recursive merge by simple name: unknown child nodes are copied in whole, matching ones
        /// are merged further down.
        /// </summary>
        private void MergeNodes(IPropertiesNode source, IPropertiesNode destination)
        {
            MergeProperties(source.Properties, destination.Properties);

            foreach (var sourceNode in source.Nodes)
            {
                if (!destination.Nodes.Contains(sourceNode.SimpleName()))
                {
                    destination.Nodes.Add(ObjectStore.DomainObjectManager.Copy(sourceNode));
                }
                else
                {
                    var destinationSubNode = destination.Nodes[sourceNode.SimpleName()];
                    MergeNodes(sourceNode, destinationSubNode);
                }
            }
        }

        private void MergeProperties(IDomainObjectList<IPropertyDescription> source, IDomainObjectList<IPropertyDescription> destination)
        {
            foreach (var sourceProperty in source)
            {
                if (!destination.Contains(sourceProperty.SimpleName()))
                {
                    // A copy is added so the new controller's own property object is never moved
                    // into this tree.
                    destination.Add(ObjectStore.DomainObjectManager.Copy(sourceProperty));
                }
                else
                {
                    var destinationProperty = destination[sourceProperty.SimpleName()];
                    // Only value, unit and description are taken over; other attributes of an
                    // existing property stay as they were.
                    destinationProperty.Value = sourceProperty.Value;
                    destinationProperty.Unit = sourceProperty.Unit;
                    destinationProperty.Description = sourceProperty.Description;
                }
            }
        }
    }
}
