/*
 * Builds the expert-view teach properties for automatic regression and keeps their values and
 * visibility consistent with each other. GetProperties returns nothing for the quick view and a
 * lazy sequence for the expert view. While that sequence is enumerated, it wraps entries of the
 * shared TeachProperties singleton in descriptors, stores some of them in fields and subscribes
 * change handlers. The Lin, Circ and Spline handlers each fold one checkbox into the flags value
 * stored under DETECTION_MODE. UpdateComboBoxesVisibility then shows or hides the precision and
 * max-angle descriptors from that combined value, while MotionKind changes lock or hide the Lin
 * and Spline options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Shared;

using UX.LanviTix.ProcessLayer.Common.Path.Extensions;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    /// <summary>
    /// Exported through MEF under IPathTeachPropertyProvider, so a composition container can
    /// discover this provider without a direct reference.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IPathTeachPropertyProvider))]
    public class AutoRegressionPropertyProvider : PathTeachPropertyProviderVisibility, IPathTeachPropertyProvider
    {
        #region Private Fields
        /// <summary>
        /// Descriptor for the maximum circle angle, visible only while the combined detection mode
        /// contains the Circ flag.
        /// </summary>
        private SimPropertyDescriptor _circMaxAngle;
        /// <summary>
        /// These fields are assigned only while GetExpertProperties is being enumerated, and the
        /// handlers dereference them, so that enumeration must reach each assignment before any
        /// handler runs.
        /// </summary>
        private SimPropertyDescriptor _detectionModeLin;
        /// <summary>
        /// Visible only when the motion kind is Spline.
        /// </summary>
        private SimPropertyDescriptor _detectionModeSpline;
        /// <summary>
        /// Hidden when the detection mode is exactly Lin or exactly Spline.
        /// </summary>
        private SimPropertyDescriptor _detectionPrecision;
        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Quick returns an empty sequence and Expert returns a lazy iterator, so no descriptor is
        /// created or subscribed until the caller enumerates. Any other view kind throws
        /// NotSupportedException.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
                    return Enumerable.Empty<IPropertyDescriptor>();
                case PathTeachViewKind.Expert:
                    return GetExpertProperties();
                default:
                    throw new NotSupportedException($"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }
        }

        public override Type RelevantSnapperStageType => typeof(ProgramEditorEnhancements.EditorsAndOptimizers.GeometryTypeDetection);

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fetch current property values and corresponding properties
        /// </summary>
        private static MotionKind GetPropertiesData(out IProperty detectionModeLinProperty, out IProperty detectionModeSplineProperty, out IProperty detectionModeProperty)
        {
            // First throws if no key has the given name, and the cast requires the stored value to
            // be a MotionKind.
            var kindOfMotion = (MotionKind)TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.MotionKind).Value;
            detectionModeLinProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_LIN);
            detectionModeSplineProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_SPLINE);
            detectionModeProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE);
            return kindOfMotion;
        }

        /// <summary>
        /// Sets or clears only the Circ bit and leaves the other flags untouched. For example,
        /// Lin|Spline with Circ checked becomes Lin|Spline|Circ. Visibility is updated from the new
        /// value before it is written back.
        /// </summary>
        private void DetectionMode_CircChanged(object sender, PropertyChangedEventArgs e)
        {
            var detectionModeCircProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_CIRC);

            var detectionModeProperty =
                TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE);

            var newValue = (DetectionMode)detectionModeProperty.Value;

            if ((bool)detectionModeCircProperty.Value)
            {
                newValue |= DetectionMode.Circ;
            }
            else
            {
                newValue &= ~DetectionMode.Circ;
            }

            UpdateComboBoxesVisibility(newValue);

            detectionModeProperty.Value = newValue;
        }

        /// <summary>
        /// Keeps the Lin bit set when the Lin checkbox is checked or the motion is Classic.
        /// Otherwise it clears the bit and sets the Spline checkbox value to true, so unchecking
        /// Lin under a non-Classic motion does not leave both boxes off.
        /// </summary>
        private void DetectionMode_LinChanged(object sender, PropertyChangedEventArgs e)
        {
            var kindOfMotion = GetPropertiesData(
           out IProperty detectionModeLinProperty,
           out IProperty detectionModeSplineProperty,
           out IProperty detectionModeProperty);

            var detectionMode = (DetectionMode)detectionModeProperty.Value;

            // Classic motion overrides an unchecked Lin box, which matches
            // MotionKind_PropertyChanged forcing Lin true and read-only under Classic.
            if ((bool)detectionModeLinProperty.Value || kindOfMotion == MotionKind.Classic)
            {
                detectionMode |= DetectionMode.Lin;
                detectionModeProperty.Value = detectionMode;
            }
            else
            {
                detectionMode &= ~DetectionMode.Lin;

                detectionModeProperty.Value = detectionMode;

                detectionModeSplineProperty.Value = true; // avoid multiple clicks because of property refresh
            }

            // Visibility is computed from the value just stored, not from the local copy.
            UpdateComboBoxesVisibility((DetectionMode)detectionModeProperty.Value);
        }

        /// <summary>
        /// Mirrors the Lin handler with a stricter rule: the Spline bit is set only when its box is
        /// checked and the motion is Spline. For example, with Classic motion and Spline checked,
        /// the bit is still cleared and the Lin checkbox is set to true.
        /// </summary>
        private void DetectionMode_SplineChanged(object sender, PropertyChangedEventArgs e)
        {
            var kindOfMotion = GetPropertiesData(
            out IProperty detectionModeLinProperty,
            out IProperty detectionModeSplineProperty,
            out IProperty detectionModeProperty);

            var detectionMode = (DetectionMode)detectionModeProperty.Value;

            if ((bool)detectionModeSplineProperty.Value && kindOfMotion == MotionKind.Spline)
            {
                detectionMode |= DetectionMode.Spline;
                detectionModeProperty.Value = detectionMode;
            }
            else
            {
                detectionMode &= ~DetectionMode.Spline;

                detectionModeProperty.Value = detectionMode;

                detectionModeLinProperty.Value = true; // avoid multiple clicks because of property refresh
            }

            UpdateComboBoxesVisibility((DetectionMode)detectionModeProperty.Value);
        }

        /// <summary>
        /// Fetch properties
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            // The MotionKind property is not yielded here; it is only watched, so Lin and Spline
            // can react when another provider changes it.
            var ppk = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.MotionKind);

            ppk.PropertyChanged += MotionKind_PropertyChanged;

            _detectionModeLin = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_LIN)
                     .For()
                     .WithDisplayName(Resources.Lin)
                     .WithCategory(PathTeachCategory.AutoRegressionParameters);

            _detectionModeLin.PropertyChanged += DetectionMode_LinChanged;

            // Each yield hands one descriptor to the caller, and its change handler is already
            // attached by then.
            yield return _detectionModeLin;

            var detectionModeCirc = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_CIRC)
                   .For()
                   .WithDisplayName(Resources.Circ)
                   .WithCategory(PathTeachCategory.AutoRegressionParameters);

            detectionModeCirc.PropertyChanged += DetectionMode_CircChanged;

            yield return detectionModeCirc;

            _detectionModeSpline = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_SPLINE)
                       .For()
                       .WithDisplayName(Resources.Spline)
                       .WithCategory(PathTeachCategory.AutoRegressionParameters);

            _detectionModeSpline.PropertyChanged += DetectionMode_SplineChanged;

            yield return _detectionModeSpline;

            _detectionPrecision = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_PRECISION_FACTOR)
                              .For()
                              .WithDisplayName(Resources.DetectionPrecissionFactor)
                              .WithCategory(PathTeachCategory.AutoRegressionParameters)
                              .SetUnit("%")
                              .UseSliderWithTextBox();

            yield return _detectionPrecision;

            // The regression tolerance slider runs from 0 to 20 mm in 0.1 steps. The other sliders
            // use the default configuration.
            ISliderConfiguration deviationValueSliderConfiguration = new SliderConfiguration
            {
                SliderMinValue = 0,
                SliderMaxValue = 20,
                SliderTickFrequency = 0.1
            };

            yield return TeachProperties.Instance.Properties.Keys.First(p => p.Name == ProgramEditorEnhancements.EditorsAndOptimizers.MovementRegression.REGRESSION_TOLERANCE_VALUE)
                       .For()
                       .WithDisplayName(Resources.RegressionTolerance)
                       .WithCategory(PathTeachCategory.AutoRegressionParameters)
                       .SetUnit("mm")
                       .UseSliderWithTextBox(deviationValueSliderConfiguration);

            // This descriptor is tied to the EnforceCircMax stage, unlike the class-level stage
            // type.
            _circMaxAngle = TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.CIRCGENERATIONMAXANGLE)
                  .For()
                  .WithDisplayName(Resources.CircGenerationMaxAngle)
                  .WithCategory(PathTeachCategory.AutoRegressionParameters)
                  .SetUnit("°")
                  .UseSliderWithTextBox()
                  .WithRelevantStage(typeof(ProgramEditorEnhancements.EditorsAndOptimizers.EnforceCircMax));


            yield return _circMaxAngle;

            // These run only after every descriptor field is assigned, and only if the caller
            // enumerates to the end. They bring the initial read-only state, visibility and
            // combined flags in line with the stored values. MotionKind runs first, so that
            // Classic motion forces Lin to true before the Lin handler folds it into the flags.
            MotionKind_PropertyChanged(null, null);
            DetectionMode_LinChanged(null, null);
            DetectionMode_CircChanged(null, null);
            DetectionMode_SplineChanged(null, null);
        }

        /// <summary>
        /// Under Classic motion, the Lin checkbox is forced to true and made read-only. The Spline
        /// descriptor is shown only for Spline motion.
        /// </summary>
        private void MotionKind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var value = (MotionKind)TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.MotionKind).Value;

            if (value == MotionKind.Classic)
            {
                TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_LIN).Value = true;
            }

            _detectionModeLin.SetIsReadOnly(value == MotionKind.Classic);
            _detectionModeSpline.SetVisibility(value == MotionKind.Spline);
        }

        /// <summary>
        /// Precision stays visible unless exactly one of Lin or Spline is the whole value. For
        /// example, Lin hides both precision and max angle, Lin|Spline shows precision only, and
        /// Lin|Circ shows both.
        /// </summary>
        private void UpdateComboBoxesVisibility(DetectionMode detectionMode)
        {
            _detectionPrecision.SetVisibility(detectionMode != DetectionMode.Lin && detectionMode != DetectionMode.Spline);
            _circMaxAngle.SetVisibility((detectionMode & DetectionMode.Circ) == DetectionMode.Circ);
        }
        #endregion Private Methods
    }
}
