/*
 * Builds the motion-parameter property descriptors for a path teach view: a short set for the
 * Quick view and a full set for the Expert view. Every descriptor wraps an entry that is looked up
 * by name in the shared TeachProperties.Instance property set, so edits go straight to that shared
 * state. In the Expert set, changing the approach axis or align-to-axis value recomputes the
 * choices for the matching secondary axis. Changes to motion kind or spline detection ask the
 * approximation-distance lock to re-evaluate. Both sets are lazy iterators, so descriptors are
 * created, and handlers attached, only as a caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanviTix.Properties;
using LanviTix.Utils.LockConditions;
using UX.LanviTix.ProcessLayer.Common.Path.Extensions;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    /// <summary>
    /// Exported through MEF under the provider interface, so composition can find it among the path
    /// teach property providers.
    /// </summary>
    [Export(typeof(IPathTeachPropertyProvider))]
    public class MotionPathTeachPropertyProvider : IPathTeachPropertyProvider
    {
        /// <summary>
        /// These are assigned while the Expert sequence is enumerated, and the change handlers
        /// refresh allowed values through them. They stay null until enumeration reaches them,
        /// which is why the handlers use ?. on them.
        /// </summary>
        private SimPropertyDescriptor _alignSecondaryAxis;
        private SimPropertyDescriptor _approximationDistance;
        private SimPropertyDescriptor _secondaryAxis;

        /// <summary>
        /// The lock condition reads ApproximationDistanceLocked each time it is evaluated, so it
        /// follows the current detection mode rather than the value at construction.
        /// </summary>
        public MotionPathTeachPropertyProvider()
        {
            ApproximationDistanceLockCondition = new LockCondition(lc => ApproximationDistanceLocked,
                Resources.ApproximationDistanceLockConditionToolTip);
        }

        /// <summary>
        /// Any view kind other than Quick or Expert throws NotSupportedException. The returned
        /// sequences build nothing until enumerated.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
                    return GetQuickProperties();
                case PathTeachViewKind.Expert:
                    return GetExpertProperties();
                default:
                    throw new NotSupportedException($"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }
        }

        /// <summary>
        /// Created once in the constructor. It is shared by the approximation-distance descriptor
        /// and by SplineBlock_PropertyChanged, which asks it to re-evaluate.
        /// </summary>
        private ILockCondition ApproximationDistanceLockCondition { get; set; }

        /// <summary>
        /// The stored detection mode is cast to DetectionMode flags and tested for the Spline bit.
        /// Any combination that includes Spline counts as locked. First throws if no property named
        /// DETECTION_MODE exists.
        /// </summary>
        private bool ApproximationDistanceLocked => ((DetectionMode)TeachProperties.Instance.Properties.Keys
            .First(p => p.Name == SnapperPropertyNames.DETECTION_MODE).Value
            & DetectionMode.Spline) != 0;

        /// <summary>
        /// The name match ignores case. The result is null when the tag entry is missing or its
        /// value is not an IRobotController, and the base and tool lists then offer only the NULL
        /// choice.
        /// </summary>
        private IRobotController TargetRobot => TeachProperties.Instance.Properties.Keys
            .FirstOrDefault(x => x.Name.Equals(TeachProperties.RobotControllerTag, StringComparison.InvariantCultureIgnoreCase))
            ?.Value as IRobotController;

        /// <summary>
        /// Fires when the align-to-axis descriptor changes. Recomputing the allowed values can also
        /// rewrite the stored align-secondary value.
        /// </summary>
        private void AlignToAxis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _alignSecondaryAxis?.SetAllowedValues(GetAllowedAlignSecondaryAx());
        }

        /// <summary>
        /// Same pattern as above, for the approach axis and its secondary axis.
        /// </summary>
        private void AproachPropertyDescriptor_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _secondaryAxis?.SetAllowedValues(GetAllowedSecondaryAx());
        }

        /// <summary>
        /// The four choices leave out the axis pair that contains the primary value (0/1 Z, 2/3 Y,
        /// 4/5 X by their labels). This method also updates the stored align-secondary value: it
        /// writes a default first, then restores the old value if it is still allowed.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedAlignSecondaryAx()
        {
            var alignToAxis = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.ALIGNTOAXIS);
            var alignSecondary = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.ALIGNSECONDARY);
            // Both values are unboxed as int, so the stored values must be boxed ints or the cast
            // throws.
            int alignToAxisValue = (int)alignToAxis.Value;
            int alignSecondaryAxis = (int)alignSecondary.Value;
            List<AllowedValue> allowedAligntoSecondaryAx;
            switch (alignToAxisValue)
            {
                case 4:
                case 5:
                    allowedAligntoSecondaryAx = new List<AllowedValue>
                    {
                        new AllowedValue(0, Resources.PathTeachViewAlignToPZ),
                        new AllowedValue(1, Resources.PathTeachViewAlignToMZ),
                        new AllowedValue(2, Resources.PathTeachViewAlignToPY),
                        new AllowedValue(3, Resources.PathTeachViewAlignToMY)
                    };
                    // The default is the first entry of the list just built. The check below may
                    // overwrite it.
                    alignSecondary.Value = 0;
                    break;
                case 2:
                case 3:
                    allowedAligntoSecondaryAx = new List<AllowedValue>
                    {
                        new AllowedValue(0, Resources.PathTeachViewAlignToPZ),
                        new AllowedValue(1, Resources.PathTeachViewAlignToMZ),
                        new AllowedValue(4, Resources.PathTeachViewAlignToPX),
                        new AllowedValue(5, Resources.PathTeachViewAlignToMX)
                    };
                    alignSecondary.Value = 0;
                    break;
                case 0:
                case 1:
                    allowedAligntoSecondaryAx = new List<AllowedValue>
                    {
                        new AllowedValue(2, Resources.PathTeachViewAlignToPY),
                        new AllowedValue(3, Resources.PathTeachViewAlignToMY),
                        new AllowedValue(4, Resources.PathTeachViewAlignToPX),
                        new AllowedValue(5, Resources.PathTeachViewAlignToMX)
                    };
                    // With a Z primary, 0 is not allowed, so +Y (2) becomes the default.
                    alignSecondary.Value = 2;
                    break;
                default:
                    throw new NotSupportedException(alignToAxisValue + " was not expected as value of alignToAxis");
            }
            // Example: with align-to-axis 2, an old secondary of 4 is in {0,1,4,5} and is
            // restored. An old value of 3 is not, so it stays at 0. Equals compares the boxed
            // values, so only an AllowedValue holding the same int matches.
            if (allowedAligntoSecondaryAx.Any(allowedValue => Equals(allowedValue.Value, alignSecondaryAxis)))
            {
                alignSecondary.Value = alignSecondaryAxis;
            }
            return allowedAligntoSecondaryAx;
        }

        /// <summary>
        /// Uses the same pair-exclusion and reset-then-restore rules for the approach axis, with
        /// literal labels. Example: approach 0 gives +Y, -Y, +X, -X with default 2, and an old
        /// value of 5 is kept.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedSecondaryAx()
        {
            var approachAxis = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.APROACHAXIS);
            var secondaryAxis = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.SECONDARYAXIS);

            int approachAxisValue = (int)approachAxis.Value;
            int alignSecondaryAxis = (int)secondaryAxis.Value;
            List<AllowedValue> allowedSecondaryAxis;
            switch (approachAxisValue)
            {
                case 4:
                case 5:
                    allowedSecondaryAxis = new List<AllowedValue>
                    {
                        new AllowedValue(0, "+Z"),
                        new AllowedValue(1, "-Z"),
                        new AllowedValue(2, "+Y"),
                        new AllowedValue(3, "-Y")
                    };
                    secondaryAxis.Value = 0;
                    break;
                case 2:
                case 3:
                    allowedSecondaryAxis = new List<AllowedValue>
                    {
                        new AllowedValue(0, "+Z"),
                        new AllowedValue(1, "-Z"),
                        new AllowedValue(4, "+X"),
                        new AllowedValue(5, "-X")
                    };
                    secondaryAxis.Value = 0;
                    break;
                case 0:
                case 1:
                    allowedSecondaryAxis = new List<AllowedValue>
                    {
                        new AllowedValue(2, "+Y"),
                        new AllowedValue(3, "-Y"),
                        new AllowedValue(4, "+X"),
                        new AllowedValue(5, "-X")
                    };
                    secondaryAxis.Value = 2;
                    break;
                default:
                    throw new NotSupportedException(approachAxisValue + " was not expected as value of approachAxis");
            }
            if (allowedSecondaryAxis.Any(allowedValue => Equals(allowedValue.Value, alignSecondaryAxis)))
            {
                secondaryAxis.Value = alignSecondaryAxis;
            }
            return allowedSecondaryAxis;
        }
       
        /// <summary>
        /// A null value labelled NULL always comes first, so the choice of no base is offered with
        /// or without a robot. Each robot frame follows in the robot's own order.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedValuesOfBase()
        {
            var allowedBases = new List<AllowedValue> { new AllowedValue(null, "NULL") };

            if (TargetRobot != null)
            {
                allowedBases.AddRange(TargetRobot.Bases.Select(frame => new AllowedValue(frame, frame.Name)));
            }

            return allowedBases;
        }

        /// <summary>
        /// Built the same way as the base list, from the robot's tools.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedValuesOfTool()
        {
            var allowedTools = new List<AllowedValue> { new AllowedValue(null, "NULL") };

            if (TargetRobot != null)
            {
                allowedTools.AddRange(TargetRobot.Tools.Select(tool => new AllowedValue(tool, tool.Name)));
            }

            return allowedTools;
        }

        /// <summary>
        /// Each descriptor is created only when the caller reaches it. The yield order is the order
        /// in which callers receive them.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertProperties() 
        {
            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.Tool))
                .WithDisplayName(Resources.SelectRobotToolCommandTextId)
                .WithCategory(PathTeachCategory.MotionParameters)
                .SetAllowedValues(GetAllowedValuesOfTool());

            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.EXTERNALTCP))
                .WithDisplayName(UX.LanviTix.ProcessLayer.Shared.Properties.Resources.ExternalTcp)
                .WithCategory(PathTeachCategory.MotionParameters);
   
            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.Base))
                .WithDisplayName(Resources.SelectRobotBaseCommandTextId)
                .WithCategory(PathTeachCategory.MotionParameters)
                .SetAllowedValues(GetAllowedValuesOfBase());

            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.MotionKind))
                .WithDisplayName(Resources.MotionKind)
                .WithCategory(PathTeachCategory.MotionParameters);

            // The handler is attached before the yield, so it is in place even if the caller stops
            // enumerating right after this descriptor.
            var aproachPropertyDescriptor = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.APROACHAXIS))
                .WithDisplayName(Resources.PathTeachViewMotionParametersApproachAxis)
                .WithCategory(PathTeachCategory.MotionParameters)
                .WithRelevantStage(typeof(OffsetCalculation));
            aproachPropertyDescriptor.PropertyChanged += AproachPropertyDescriptor_PropertyChanged;

            yield return aproachPropertyDescriptor;
            
            // Computing the allowed values here can also normalise the stored secondary-axis value
            // to fit the current approach axis.
            _secondaryAxis = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.SECONDARYAXIS))
                .WithDisplayName(Resources.SecondaryAx)
                .WithCategory(PathTeachCategory.MotionParameters)
                .SetAllowedValues(GetAllowedSecondaryAx());

            yield return _secondaryAxis;

            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.MOTIONSPEED))
                .WithDisplayName(Resources.PathTeachViewMotionParametersSpeed)
                .WithCategory(PathTeachCategory.MotionParameters)
                .SetUnit("m/s");

            // While the lock condition reports locked, which is when spline detection is active,
            // this descriptor gets that condition and its tooltip.
            _approximationDistance = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.APPROXIMATION))
                .WithDisplayName(Resources.PathTeachViewMotionParametersApproximationDistance)
                .WithCategory(PathTeachCategory.MotionParameters)
                .WithLockCondition( ApproximationDistanceLockCondition)
                .SetUnit("mm");

            yield return _approximationDistance;

            var alignToAxis = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.ALIGNTOAXIS))
                .WithDisplayName(Resources.PathTeachViewMotionParametersAlignToAxis)
                .WithCategory(PathTeachCategory.MotionParameters)
                .WithRelevantStage(typeof(OffsetCalculation));
            // Attached before the align-secondary descriptor is built, so later align-to-axis
            // edits refresh that descriptor through _alignSecondaryAxis.
            alignToAxis.PropertyChanged += AlignToAxis_PropertyChanged;

            yield return alignToAxis;

            _alignSecondaryAxis = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.ALIGNSECONDARY))
                .WithDisplayName(Resources.PathTeachViewAlignSecondary)
                .WithCategory(PathTeachCategory.MotionParameters)
                .SetAllowedValues(GetAllowedAlignSecondaryAx())
                .WithRelevantStage(typeof(OffsetCalculation));

            yield return _alignSecondaryAxis;

            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.ORIENTATIONCONTROL))
                .WithDisplayName(Resources.OrientationControl)
                .WithCategory(PathTeachCategory.MotionParameters);

            // The button toggles the stored bool through OnClick instead of editing the value
            // directly.
            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.INVERTDIRECTION))
                .WithDisplayName(Resources.PathTeachViewMotionParametersReverse)
                .WithCategory(PathTeachCategory.MotionParameters)
                .WithRelevantStage(typeof(InvertPath))
                .UseButton(OnClick);

            // This runs only after the caller enumerates past the last descriptor. A partial
            // enumeration leaves the spline handlers unattached and the lock not re-queried.
            HandleEventHandler();
            // A direct call with null arguments makes the lock re-evaluate once for the current
            // values.
            SplineBlock_PropertyChanged(this, null);
        }

        /// <summary>
        /// Only tool, external TCP, base and the invert button are included, with no category or
        /// stage other than the invert one.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetQuickProperties()
        {
            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.Tool))
                .WithDisplayName(Resources.SelectRobotToolCommandTextId)
                .SetAllowedValues(GetAllowedValuesOfTool());

            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.EXTERNALTCP))
                .WithDisplayName(UX.LanviTix.ProcessLayer.Shared.Properties.Resources.ExternalTcp);

            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.Base))
                .WithDisplayName(Resources.SelectRobotBaseCommandTextId)
                .SetAllowedValues(GetAllowedValuesOfBase());

            yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == SnapperPropertyNames.INVERTDIRECTION))
                .WithDisplayName(Resources.PathTeachViewMotionParametersReverse)
                .WithRelevantStage(typeof(InvertPath))
                .UseButton(OnClick);
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription of this handler on each property,
        /// however often the Expert sequence is enumerated. Removing a handler that is not attached
        /// has no effect.
        /// </summary>
        private void HandleEventHandler()
        {
            TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.MotionKind)
                .PropertyChanged -= SplineBlock_PropertyChanged;
            TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_SPLINE)
                .PropertyChanged -= SplineBlock_PropertyChanged;
            TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.MotionKind)
                .PropertyChanged += SplineBlock_PropertyChanged;
            TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_SPLINE)
                .PropertyChanged += SplineBlock_PropertyChanged;
        }

        /// <summary>
        /// The cast throws if the stored value is not a bool.
        /// </summary>
        private void OnClick()
        {
            var invertDirection =
                TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.INVERTDIRECTION);
            var currentValue = (bool)invertDirection.Value;
            invertDirection.Value = !currentValue;
        }

        private void SplineBlock_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ApproximationDistanceLockCondition.RaiseRequerySuggested();
        }
    }
}
