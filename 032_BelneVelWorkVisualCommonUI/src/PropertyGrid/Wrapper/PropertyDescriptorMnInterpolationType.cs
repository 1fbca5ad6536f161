/*
 * Shows a motion node's interpolation type as a "Movement type" row in the Details category. It
 * translates in both directions between the node's InterpolationType and a private enum with two
 * values: Lin maps to SLin and Spline maps to Spl. Any other value throws
 * InvalidOperationException when it is read or written.
 */
using System;
using System.ComponentModel;
using BelneVel.Atoms.Path;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    internal class PropertyDescriptorMnInterpolationType : PropertyDescriptor
    {
        readonly IMotionNode node;

        /// <summary>
        /// The name "Movement type" also serves as the display name, because DisplayName is not
        /// overridden.
        /// </summary>
        public PropertyDescriptorMnInterpolationType(IMotionNode node)
            : base("Movement type", null)
        {
            this.node = node;
        }

        public override string Category
        {
            get { return "Details"; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof (IMotionNode); }
        }

        public override object GetValue(object component)
        {
            switch (node.InterpolationType)
            {
                case InterpolationType.Lin:
                    return SplineInterpolationTypes.SLin;
                case InterpolationType.Spline:
                    return SplineInterpolationTypes.Spl;
                default:
                    throw new InvalidOperationException();
            }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            // Reporting the nested enum as the property type lets the grid offer its two names,
            // Spl and SLin, as the choices.
            get { return typeof (SplineInterpolationTypes); }
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            var interpolationType = (SplineInterpolationTypes) value;
            switch (interpolationType)
            {
                case SplineInterpolationTypes.Spl:
                    node.InterpolationType = InterpolationType.Spline;
                    break;
                case SplineInterpolationTypes.SLin:
                    node.InterpolationType = InterpolationType.Lin;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// This enum is private to the descriptor. Its member names are the texts the grid shows,
        /// and SetValue accepts only these two members.
        /// </summary>
        enum SplineInterpolationTypes
        {
            Spl,
            SLin
        }
    }
}
