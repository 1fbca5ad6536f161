/*
 * Exposes one kinematic node position as an editable numeric row in the grid's Position category,
 * reading and writing its Value directly.
 */
using System;
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    internal class PropertyDescriptorAxis : PropertyDescriptor
    {
        readonly IKinematicNodePosition kinematicNodePosition;

        /// <summary>
        /// The format puts the arguments in reverse order so the machine comes first: machine
        /// "Robot1" and node "A1" give the name "Robot1 - A1".
        /// </summary>
        public PropertyDescriptorAxis(IKinematicNodePosition kinematicNodePosition)
            : base(
                string.Format(
                    "{1} - {0}",
                    kinematicNodePosition.KinematicNode.DisplayName,
                    kinematicNodePosition.KinematicNode.KinematicMachine.DisplayName), null)
        {
            this.kinematicNodePosition = kinematicNodePosition;
        }

        public override string Category
        {
            get { return "Position"; }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return typeof (IKinematicNode); }
        }

        public override object GetValue(object component)
        {
            var value = kinematicNodePosition.Value;
            // The value is returned as fixed-point text with the current culture's default number
            // of decimals; with two decimals, 12.3456 shows as "12.35".
            return string.Format("{0:f}", value);
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof(double); }
        }

        public override void ResetValue(object component)
        {
            // Reset writes zero straight to the position, which matches CanResetValue returning
            // true.
            kinematicNodePosition.Value = 0;
        }

        public override void SetValue(object component, object value)
        {
            kinematicNodePosition.Value = (double) value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            // Returning false keeps the grid from showing the value in bold as changed from its
            // default.
            return false;
        }
    }
}
