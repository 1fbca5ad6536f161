using System;
using System.ComponentModel;
using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Path;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Represents a property descriptor for a motion specifier of a motion node
    /// </summary>
    internal class PropertyDescriptorMotionSpecifier : PropertyDescriptor
    {
        /// <summary>
        /// The motion node in which the motion specifier is used
        /// </summary> 
        private readonly IMotionNode node;

        /// <summary>
        /// The motion specifier which will be changed in this propertyDescriptor
        /// </summary>
        private readonly IMotionSpecifier motionSpecifier;

        /// <summary>
        /// The motion specifier property which will be changed in this propertyDescriptor
        /// </summary>
        private readonly IMotionSpecifierProperty motionSpecifierProperty;

        /// <summary>
        /// Object store to create new domain objects
        /// </summary>
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Kinematic machine
        /// </summary>
        private readonly IKinematicMachine machine;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDescriptorMotionSpecifier" /> class.
        /// </summary>
        /// <param name="node">The kinematic node.</param>
        /// <param name="motionSpecifier">The motion specifier.</param>
        /// <param name="motionSpecifierProperty">The motion specifier property.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="machine">kinematic Machine</param>
        public PropertyDescriptorMotionSpecifier(
            IMotionNode node,
            IMotionSpecifier motionSpecifier,
            IMotionSpecifierProperty motionSpecifierProperty,
            IObjectStore objectStore,
            IKinematicMachine machine)
            : base(motionSpecifierProperty.DisplayName, null)
        {
            this.node = node;
            this.motionSpecifier = motionSpecifier;
            this.motionSpecifierProperty = motionSpecifierProperty;
            this.objectStore = objectStore;
            this.machine = machine;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public override string Category
        {
            get
            {
                return "Position Motion Description";
            }
        }

        /// <summary>
        /// Can Reset.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>
        ///   <c>true</c> if this instance can reset value; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Gets the type of the component.
        /// </summary>
        /// <value>
        /// The type of the component.
        /// </value>
        public override Type ComponentType
        {
            get
            {
                // The reported component type is the node interface, independent of the concrete
                // node.
                return typeof(IKinematicNode);
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>Motion Specifierproperty value.</returns>
        public override object GetValue(object component)
        {
            return this.motionSpecifierProperty.Value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <value>
        /// The type of the property.
        /// </value>
        public override Type PropertyType
        {
            get
            {
                // Every motion specifier property is shown as a bool entry, whatever its
                // underlying value.
                return typeof(bool);
            }
        }

        /// <summary>
        /// Resets the value.
        /// </summary>
        /// <param name="component">The component.</param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="value">The value.</param>
        public override void SetValue(object component, object value)
        {
            this.motionSpecifierProperty.Value = value;
            // After each change a new motion descriptor domain object is created from the whole
            // specifier and assigned to the node.
            this.node.MotionDescriptor = this.motionSpecifier.CreateDomainObject(this.objectStore, machine);
        }

        /// <summary>
        /// do not serialize
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
