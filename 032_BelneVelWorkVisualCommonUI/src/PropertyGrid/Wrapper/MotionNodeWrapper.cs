using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Path;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Represents a Motion Node
    /// </summary>
    public class MotionNodeWrapper : NamedDomainObjectTypeDescriptorWrapper<IMotionNode>
    {
        /// <summary>
        /// Initializes a new instance of the MotionNodeWrapper class.
        /// </summary>
        /// <param name="originalObject">The motion node.</param>
        public MotionNodeWrapper(IMotionNode originalObject)
            : base(originalObject)
        {
            // The interpolation list and the cached path type are static, so every instance shares
            // them and the last constructed wrapper decides their content.
            if (OriginalObject != null)
            {
                // The list is rebuilt only when the path type differs from the cached one or the
                // list is still empty, so wrappers for nodes on paths of the same type reuse it.
                if (PathType != OriginalObject.Path.PathType || ValidInterpolationTypes.Count == 0)
                {
                    // this is done to avoid re-creation of interpolation types each time we enter here
                    PathType = OriginalObject.Path.PathType;
                    // Clearing first keeps entries for the previous path type from mixing with the
                    // new ones.
                    ValidInterpolationTypes.Clear();

                    // Normal paths offer only None; every other path type offers Manual, Spiral
                    // and Helix.
                    if (PathType == PathType.Normal)
                    {
                        ValidInterpolationTypes.Add(InterpolationType.None.ToString());
                    }
                    else
                    {
                        ValidInterpolationTypes.Add(InterpolationType.Manual.ToString());
                        ValidInterpolationTypes.Add(InterpolationType.Spiral.ToString());
                        ValidInterpolationTypes.Add(InterpolationType.Helix.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// This Enumerator is used to replace the enum-value with a string without changing the 
        /// original enum type or defining new string types by overwriting the EnumTypeConverter.
        /// </summary>
        private enum PtpApproximations
        {
            Off = 0,
            On = 1,
        }

        /// <summary>
        /// This Enumerator is used to replace the enum-value with a string without changing the 
        /// original enum type or defining new string types by overwriting the EnumTypeConverter.
        /// </summary>
        private enum SplineApproximations
        {
            Off = 0,
            On = 1,
        }

        /// <summary>
        /// Gets the name of the base frame of this motion node.
        /// </summary>
        [Description("FrameReference")]
        [Category("Process")]
        public string FrameReference
        {
            get
            {
                // A node without a frame reference is shown as relative to WORLD.
                if (OriginalObject.FrameReference == null)
                {
                    return "WORLD";
                }

                return OriginalObject.FrameReference.GeometricFrame.DisplayName;
            }
        }

        /// <summary>
        /// Gets the name of the path this motion node is on.
        /// </summary>
        [Description("The name of the path this motion node is on.")]
        [Category("Process")]
        public string Path
        {
            get
            {
                return OriginalObject.Path.DisplayName;
            }
        }

        /// <summary>
        /// Set value of SplineApproximation
        /// </summary>
        /// <param name="value"></param>
        private void SetSplineApproximation(SplineApproximations value)
        {
            // Switching approximation on or off keeps the current approximation value and only
            // replaces the type, so toggling does not lose the distance.
            switch (value)
            {
                case SplineApproximations.Off:
                    OriginalObject.ApproximationDescription = new ApproximationDescription(
                        ApproximationType.Nonexisting,
                        OriginalObject.ApproximationDescription.Value);
                    break;
                case SplineApproximations.On:
                    OriginalObject.ApproximationDescription = new ApproximationDescription(
                        ApproximationType.Spline,
                        OriginalObject.ApproximationDescription.Value);
                    break;
                // Only Off and On exist in the private enum, so this branch cannot be reached
                // through the property grid.
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Set Value of PtpApproximation
        /// </summary>
        /// <param name="value"></param>
        private void SetPtpApproximation(PtpApproximations value)
        {
            // Like the spline setter, this keeps the value and swaps only the type between
            // Nonexisting and Ptp.
            switch (value)
            {
                case PtpApproximations.Off:
                    OriginalObject.ApproximationDescription = new ApproximationDescription(
                        ApproximationType.Nonexisting, OriginalObject.ApproximationDescription.Value);
                    break;
                case PtpApproximations.On:
                    OriginalObject.ApproximationDescription = new ApproximationDescription(
                        ApproximationType.Ptp, OriginalObject.ApproximationDescription.Value);
                    break;
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// This Method is used to replace the enum-value with the apropriate string without changing the 
        /// original enum type or defining new string types by overwriting the EnumTypeConverter.
        /// </summary>
        /// <returns></returns>
        private SplineApproximations GetSplineApproximation()
        {
            // Any type other than Nonexisting or Spline throws here, for example a node that still
            // carries Ptp approximation while its path is a spline.
            switch (OriginalObject.ApproximationDescription.Type)
            {
                case ApproximationType.Nonexisting: return SplineApproximations.Off;
                case ApproximationType.Spline: return SplineApproximations.On;
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// This Method is used to replace the enum-value with the apropriate string without changing the 
        /// original enum type or defining new string types by overwriting the EnumTypeConverter.
        /// </summary>
        /// <returns></returns>
        private PtpApproximations GetPtpApproximation()
        {
            // Any type other than Nonexisting or Ptp throws, for example a Spline approximation on
            // a node whose path is not a spline.
            switch (OriginalObject.ApproximationDescription.Type)
            {
                case ApproximationType.Nonexisting: return PtpApproximations.Off;
                case ApproximationType.Ptp: return PtpApproximations.On;
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Set Value of SplineApproximationValue
        /// </summary>
        /// <param name="value"></param>
        private void SetSplineApproximationValue(double value)
        {
            // Spline approximation is a distance in mm with no upper bound; a negative entry is
            // logged and the old value stays.
            if (value < 0)
            {
                MessageLogger.WriteInfo("General", "Value has to be greater or equal than 0.");
                return;
            }

            // The description is replaced rather than modified, keeping the current type and
            // storing the new value.
            OriginalObject.ApproximationDescription = new ApproximationDescription(
                OriginalObject.ApproximationDescription.Type, value);
        }

        /// <summary>
        /// Set Value of PtpApproximation
        /// </summary>
        /// <param name="value"></param>
        private void SetPtpApproximationValue(double value)
        {
            // PTP: 0-100%
            if (value < 0)
            {
                // Out of range PTP values are logged and ignored, so the grid keeps showing the
                // previous value.
                MessageLogger.WriteInfo("General", "Value has to be greater or equal than 0.");
                return;
            }

            // PTP approximation is a percentage, so 100 is the largest accepted value; 100.5 is
            // rejected.
            if (value > 100)
            {
                MessageLogger.WriteInfo("General", "Value has to be less or equal than 100.");
                return;
            }

            OriginalObject.ApproximationDescription = new ApproximationDescription(
                OriginalObject.ApproximationDescription.Type, value);
        }

        /// <summary>
        /// Get Value of ApproximationValue
        /// </summary>
        /// <returns></returns>
        private double GetApproximationValue()
        {
            return OriginalObject.ApproximationDescription.Value;
        }

        /// <summary>
        /// Generates Enumerator for the editable Properties, setting data and description.
        /// </summary>
        /// <param name="pdc">pdc</param>
        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // Spline paths get an interpolation type and mm based approximation; all other paths
            // get percentage based PTP approximation and no interpolation type.
            if (OriginalObject.Path.PathType == PathType.Spline)
            {
                pdc.Add(new PropertyDescriptorMnInterpolationType(OriginalObject));
                pdc.Add(new PropertyDescriptor<SplineApproximations>(
                    GetSplineApproximation, 
                    SetSplineApproximation, 
                    "Approximation",
                    "Approximation", 
                    "Activate approximation", 
                    this.GetType()));
                pdc.Add(new PropertyDescriptor<double>(
                    GetApproximationValue,
                    SetSplineApproximationValue,
                    "Approximation value",
                    "Approximation", 
                    "Set approximation value. Valid approximation: >= 0 mm",
                    GetType()));
            }
            else
            {
                // No interpolation type for non spline paths!
                pdc.Add(new PropertyDescriptor<PtpApproximations>(
                    GetPtpApproximation, 
                    SetPtpApproximation, 
                    "Approximation",
                    "Approximation", 
                    "Activate approximation", 
                    this.GetType()));
                pdc.Add(new PropertyDescriptor<double>(
                    GetApproximationValue,
                    SetPtpApproximationValue,
                    "Approximation value",
                    "Approximation", 
                    "Set approximation value. Valid approximation: 0 - 100 %",
                    GetType()));
            }

            // Position and motion specifier entries come after the approximation entries and
            // before the axis entries.
            AddFromDerived(pdc);

            foreach (IKinematicNodePosition position in OriginalObject.AxesPositions)
            {
                pdc.Add(new PropertyDescriptorAxis(position));
            }
        }

        private void AddFromDerived(PropertyDescriptorCollection propertyDescriptorCollection)
        {
            // The machine may be null; then no motion specifier entries are added.
            var machine = OriginalObject.Path.GetMachinePathIsDrivenBy();
            

            // X, Y, Z, A, B and C are only offered for Cartesian nodes; the names must match
            // properties of Frame because the descriptor looks them up by reflection.
            if (OriginalObject.IsCartesian)
            {
                propertyDescriptorCollection.Add(new PropertyDescriptorMnPositionEntry(OriginalObject, "X", "Position"));
                propertyDescriptorCollection.Add(new PropertyDescriptorMnPositionEntry(OriginalObject, "Y", "Position"));
                propertyDescriptorCollection.Add(new PropertyDescriptorMnPositionEntry(OriginalObject, "Z", "Position"));
                propertyDescriptorCollection.Add(new PropertyDescriptorMnPositionEntry(OriginalObject, "A", "Position"));
                propertyDescriptorCollection.Add(new PropertyDescriptorMnPositionEntry(OriginalObject, "B", "Position"));
                propertyDescriptorCollection.Add(new PropertyDescriptorMnPositionEntry(OriginalObject, "C", "Position"));
            }

            if (machine != null)
            {
                IMotionSpecifier toSpecifier;
                var kinematicTransformation = OriginalObject.GetService<IKinTransFactory>().GetBackward(machine);

                IObjectStore store = OriginalObject.GetService<IObjectStore>();
                    
                // Only transformations that need a motion specifier get specifier entries in the
                // grid.
                if (kinematicTransformation.NeedsMotionSpecifier)
                {
                    // A node without its own motion descriptor shows the transformation default,
                    // so editing an entry creates a descriptor for it.
                    if (OriginalObject.MotionDescriptor != null)
                    {
                        toSpecifier = kinematicTransformation.GetMotionSpecifierFromDescription(
                            OriginalObject.MotionDescriptor);
                    }
                    else
                    {
                        toSpecifier = kinematicTransformation.GetDefaultMotionSpecifier();
                    }

                    foreach (IMotionSpecifierProperty motionSpecifierProperty in toSpecifier.GetProperties())
                    {
                        propertyDescriptorCollection.Add(
                            new PropertyDescriptorMotionSpecifier(
                                OriginalObject,
                                toSpecifier,
                                motionSpecifierProperty,
                                store,
                                machine));
                    }
                }
            }
        }

        /// <summary>
        /// Collection used for allowed interpolation types for PtP motions
        /// </summary>
        internal static readonly Collection<string> ValidInterpolationTypes = new Collection<string>();

        /// <summary>
        /// PathType of node (can be 'normal' or 'spline')
        /// </summary>
        private static PathType PathType = PathType.Normal;

    }
}
