using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Path;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Represents a property descriptor which changes the position of a motion node
    /// </summary>
    internal class PropertyDescriptorMnPositionEntry : PropertyDescriptor
    {
        /// <summary>
        /// The property identifier
        /// </summary>
        private readonly string propertyId;

        /// <summary>
        /// A category which determines witch group of properties will be displayed 
        /// </summary>
        private readonly string category;

        /// <summary>
        /// The motion node pos
        /// </summary>
        private readonly IMotionNode pos;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDescriptorMnPositionEntry" /> class.
        /// </summary>
        /// <param name="pos">The motion node pos.</param>
        /// <param name="propertyId">The property identifier.</param>
        /// <param name="category">The category.</param>
        public PropertyDescriptorMnPositionEntry(IMotionNode pos, string propertyId, string category)
            : base(propertyId, null)
        {
            this.pos = pos;
            this.propertyId = propertyId;
            this.category = category;
        }

        /// <summary>
        /// Gets category of the property
        /// </summary>
        public override string Category
        {
            get
            {
                return this.category;
            }
        }

        /// <summary>
        /// Determines whether the value can be reset.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns></returns>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Gets the type of the motion node
        /// </summary>
        public override Type ComponentType
        {
            get
            {
                // The reported component type is the runtime type of the wrapped node, not the
                // object the grid passes in.
                return this.pos.GetType();
            }
        }

        /// <summary>
        /// Gets the formatted position value
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns></returns>
        public override object GetValue(object component)
        {
            // The position is boxed once so that reflection can change the Frame copy; without the
            // box, setting a property would modify a temporary copy.
            ValueType posCartesian = this.pos.CartesianPosition;
            PropertyInfo posSubProperty = typeof(Frame).GetProperty(this.propertyId);
            // The value is returned as text formatted with two decimals in the current culture,
            // for example 12.5 becomes "12.50".
            return string.Format(CultureInfo.CurrentCulture, "{0:f}", posSubProperty.GetValue(posCartesian, null));
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read-only.
        /// </summary>
        /// <value><c>true</c> if this instance is read-only; otherwise, <c>false</c>.</value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the type of the property.
        /// </summary>
        /// <value>The type of the property.</value>
        public override Type PropertyType
        {
            get
            {
                return typeof(double);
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
            ValueType posCartesian = this.pos.CartesianPosition;
            PropertyInfo posSubProperty = typeof(Frame).GetProperty(this.propertyId);

            // The boxed copy changes first, and the node only sees the new value after the whole
            // frame is assigned back.
            posSubProperty.SetValue(posCartesian, value, null);

            this.pos.CartesianPosition = (Frame)posCartesian;
        }

        /// <summary>
        /// do not serialize
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Returning false keeps the grid from showing the value as modified or bold.
            return false;
        }
    }
}
