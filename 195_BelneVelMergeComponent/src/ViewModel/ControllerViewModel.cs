using System;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.MergeComponent.ViewModel
{
    /// <summary>
    /// One controller of the source project in the controller list of the preparation step.
    /// </summary>
    internal class ControllerViewModel
    {
        public ControllerViewModel([NotNull] IDeviceController controller)
        {
            if (controller == null)
                throw new ArgumentNullException("controller");
            Controller = controller;
        }

        /// <summary>
        /// Gets the controller.
        /// </summary>
        public IDeviceController Controller { get; }

        /// <summary>
        /// Gets the name shown in the list.
        /// </summary>
        public string DisplayName
        {
            get { return Controller.Name; }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
