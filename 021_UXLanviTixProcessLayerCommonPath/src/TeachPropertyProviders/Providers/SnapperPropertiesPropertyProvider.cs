/*
 * Supplies the snapper settings for the path teach view: nothing for the quick view, and a lazily
 * built list of property descriptors for the expert view. Each descriptor wraps an entry of the
 * shared TeachProperties.Instance.Properties store, found by name. When the snapper selection
 * changes, one handler shows only the parameter rows of the chosen snapper. A second handler
 * publishes a SnapperChangedMessage, then sets the active snapper and its primitive snap flags.
 * The allow-edge checkboxes switch their tolerance rows between editable and read-only, and a
 * Ctrl+E message flips the snapping-enabled value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared.ActionItems;
using Landalia.Logging;
using LanviTix.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    [Export(typeof(IPathTeachPropertyProvider))]
    public partial class SnapperPropertiesPropertyProvider : IPathTeachPropertyProvider,
        IHandle<CtrlEPressedMessage>
    {
        /// <summary>
        /// Used only by UpdateActiveSnapper, to record a failed publish without stopping the
        /// snapper switch.
        /// </summary>
        private static readonly ILogger logger = LoggerFactory.GetLogger<SnapperPropertiesPropertyProvider>();

        /// <summary>
        /// These descriptor fields stay null until GetExpertProperties is enumerated past its first
        /// item. Each new enumeration overwrites them with freshly created descriptors, and the
        /// handlers act on those.
        /// </summary>
        private SimPropertyDescriptor _allowInnerEdgeRayCast;
        private SimPropertyDescriptor _allowOuterEdgeRayCast;
        private SimPropertyDescriptor _angleThresholdEdge;
        private SimPropertyDescriptor _innerEdgeToleranceRayCast;
        private SimPropertyDescriptor _maxStepSizeEdge;
        private SimPropertyDescriptor _maxStepSizeRayCast;
        private SimPropertyDescriptor _outerEdgeToleranceRayCast;
        private SimPropertyDescriptor _searchDistanceRayCast;

        /// <summary>
        /// Reached through the Caliburn.Micro event aggregator. It flips the same snapping-enabled
        /// store entry that the expert list exposes as a row.
        /// </summary>
        public void Handle(CtrlEPressedMessage message)
        {
            ToggleSnappingEnabled();
        }


        /// <summary>
        /// Quick gets an empty sequence. Expert gets a deferred iterator, so nothing is created
        /// until the caller enumerates it. Any other enum value throws NotSupportedException.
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

        /// <summary>
        /// Reads the flag from the shared store and ignores sender and e, so GetExpertProperties
        /// can call it with nulls to set the initial state. A true flag makes the inner tolerance
        /// row editable; false makes it read-only. The cast fails if the stored value is not a
        /// bool.
        /// </summary>
        private void AllowInnerEdgeRayCast_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var value = (bool) TeachProperties.Instance.Properties
                .Keys.First(p => p.Name == TeachProperties.RayCastAllowInnerEdgeName).Value;
            _innerEdgeToleranceRayCast.SetIsReadOnly(!value);
        }

        /// <summary>
        /// Mirrors the inner-edge handler for the outer-edge flag and tolerance row.
        /// </summary>
        private void AllowOuterEdgeRayCast_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var value = (bool) TeachProperties.Instance.Properties
                .Keys.First(p => p.Name == TeachProperties.RayCastAllowOuterEdgeName).Value;
            _outerEdgeToleranceRayCast.SetIsReadOnly(!value);
        }


        /// <summary>
        /// Builds one AllowedValue per registered teach snapper, in registry order. The snapper
        /// name is the stored value, and the display name and description are for the user.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedValuesOfSnappers()
        {
            var allowedValues = new List<AllowedValue>();

            foreach (var teachSnapper in TeachActionSnapperSelectionHelper.TeachSnappers)
                allowedValues.Add(new AllowedValue(teachSnapper.SnapperName, teachSnapper.DisplayName, teachSnapper.Description));

            return allowedValues;
        }

        
        /// <summary>
        /// An iterator whose body runs step by step as the caller enumerates. The snapper selection
        /// is yielded before any other descriptor is built, so the fields are still null at that
        /// point, which is why SnapperMode_PropertyChanged uses ?. on them. First throws
        /// InvalidOperationException if the store lacks any of these names.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            var snapperSelection = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.CurrentSnapperName))
                .WithDisplayName(Resources.TeachActionView_SnapperSelection)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters)
                .SetAllowedValues(GetAllowedValuesOfSnappers());
            // Two handlers share this event. One switches row visibility. The other publishes the
            // change and updates the active snapper and its snap flags.
            snapperSelection.PropertyChanged += SnapperMode_PropertyChanged;
            snapperSelection.PropertyChanged += SnapperMode_PropertyChangedUpdateActiveSnapper;

            yield return snapperSelection;

            // ray cast properties 
            _maxStepSizeRayCast = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.RayCastStepSizeName))
                .WithDisplayName(Resources.RayCastMaxStepSize)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters)
                .SetUnit("mm");
            
            // Shares the RayCastMaxStepSize label with the ray-cast step size row. Only one of the
            // two is ever visible, because SnapperMode_PropertyChanged ties this row to
            // PrimitiveEdgeSnapper and the other to RayCastCurveSnapper.
            _maxStepSizeEdge = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.EdgeStepSizeName))
                .WithDisplayName(Resources.RayCastMaxStepSize)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters)
                .SetUnit("mm");

            _angleThresholdEdge = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.EdgeAngleThresholdName))
                .WithDisplayName(Resources.EdgeAngleThreshold)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters)
                .SetUnit("°");

            _searchDistanceRayCast = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.RayCastSearchDistanceSizeName))
                .WithDisplayName(Resources.RayCastSearchDistance)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters)
                .SetUnit("mm");

            _innerEdgeToleranceRayCast = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.RayCastInnerEdgeDetectionToleranceName))
                .WithDisplayName(Resources.RayCastInnerEdgeTolerance)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters)
                .SetUnit("mm");

            _allowInnerEdgeRayCast = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.RayCastAllowInnerEdgeName))
                .WithDisplayName(Resources.RayCastAllowInnerEdges)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters);

            // Subscribed only after _innerEdgeToleranceRayCast is assigned, because the handler
            // uses that field without a null check.
            _allowInnerEdgeRayCast.PropertyChanged += AllowInnerEdgeRayCast_PropertyChanged;

            _outerEdgeToleranceRayCast = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.RayCastOuterEdgeDetectionToleranceName))
                .WithDisplayName(Resources.RayCastOuterEdgeTolerance)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters)
                .SetUnit("mm");

            _allowOuterEdgeRayCast = PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.RayCastAllowOuterEdgeName))
                .WithDisplayName(Resources.RayCastAllowOuterEdges)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters);

            // Same ordering reason as the inner-edge subscription: _outerEdgeToleranceRayCast must
            // already exist.
            _allowOuterEdgeRayCast.PropertyChanged += AllowOuterEdgeRayCast_PropertyChanged;

            // Each allow checkbox is yielded directly before the tolerance row it controls.
            yield return _maxStepSizeRayCast;
            yield return _maxStepSizeEdge;
            yield return _angleThresholdEdge;
            yield return _searchDistanceRayCast;
            yield return _allowInnerEdgeRayCast;
            yield return _innerEdgeToleranceRayCast;
            yield return _allowOuterEdgeRayCast;
            yield return _outerEdgeToleranceRayCast;

            // Append mode and snapping-enabled are not kept in fields. Visibility switching never
            // touches them, so they show for every snapper.
            yield return PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.SnapperAppendMode))
                .WithDisplayName(Resources.RayCastAppendMode)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters);

            yield return PropertySetup
                .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.SnappingEnabled))
                .WithDisplayName(Resources.SnappingEnabled)
                .WithCategory(PathTeachCategory.SnapperPropertiesParameters);

            // Runs only once the caller enumerates to the end. The handlers fire only on later
            // changes, so these calls bring read-only state and visibility in line with the
            // current values. SnapperMode_PropertyChangedUpdateActiveSnapper is not called here,
            // so building the list publishes no message.
            AllowOuterEdgeRayCast_PropertyChanged(null, null);
            AllowInnerEdgeRayCast_PropertyChanged(null, null);
            SnapperMode_PropertyChanged(this, null);
        }

        /// <summary>
        /// Passes the newly stored snapper name on to UpdateActiveSnapper.
        /// </summary>
        private void SnapperMode_PropertyChangedUpdateActiveSnapper(object sender, PropertyChangedEventArgs e)
        {
            var snapper = (string) TeachProperties.Instance.Properties.Keys
                .First(p => p.Name == SnapperPropertyNames.CurrentSnapperName).Value;
            UpdateActiveSnapper(snapper);
        }

        /// <summary>
        /// If the stored name is RayCastCurveSnapper, the six ray-cast rows show and the two edge
        /// rows hide. If it is PrimitiveEdgeSnapper, the reverse happens. Any other name, such as
        /// PrimitiveManualSnapper, hides all eight rows.
        /// </summary>
        private void SnapperMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var snapper = (string) TeachProperties.Instance.Properties.Keys
                .First(p => p.Name == SnapperPropertyNames.CurrentSnapperName).Value;

            _maxStepSizeEdge?.SetVisibility(snapper == TeachProperties.PrimitiveEdgeSnapper);
            _angleThresholdEdge?.SetVisibility(snapper == TeachProperties.PrimitiveEdgeSnapper);

            _maxStepSizeRayCast?.SetVisibility(snapper == TeachProperties.RayCastCurveSnapper);
            _searchDistanceRayCast?.SetVisibility(snapper == TeachProperties.RayCastCurveSnapper);
            _innerEdgeToleranceRayCast?.SetVisibility(snapper == TeachProperties.RayCastCurveSnapper);
            _allowInnerEdgeRayCast?.SetVisibility(snapper == TeachProperties.RayCastCurveSnapper);
            _outerEdgeToleranceRayCast?.SetVisibility(snapper == TeachProperties.RayCastCurveSnapper);
            _allowOuterEdgeRayCast?.SetVisibility(snapper == TeachProperties.RayCastCurveSnapper);
        }

        /// <summary>
        /// Assumes the stored value is a boxed bool. For example, true becomes false, and the store
        /// entry is then updated in place.
        /// </summary>
        private void ToggleSnappingEnabled()
        {
            var snappingEnabled = TeachProperties.Instance.Properties
                .Keys.First(p => p.Name == SnapperPropertyNames.SnappingEnabled);
            snappingEnabled.Value = !(bool) snappingEnabled.Value;
        }

        /// <summary>
        /// Publishes before reassigning ActiveSnapper, so the message carries the previous active
        /// snapper and the new name. The catch covers both resolving the aggregator and publishing,
        /// and it only logs, so the property updates below still run.
        /// </summary>
        private void UpdateActiveSnapper(string snapperName)
        {
            try
            {
                var eventAggregator = IoC.Get<IEventAggregator>();
                eventAggregator?.Publish(new SnapperChangedMessage(TeachProperties.Instance.ActiveSnapper, snapperName));
            }
            catch (Exception ex)
            {
                logger.Log(LogLevel.Error, "Publish of SnapperChangedMessage failed", ex);
            }

            // A name matching none of the three snappers leaves ActiveSnapper and the snap flags
            // unchanged, although the message has already been sent.
            if (snapperName == TeachProperties.RayCastCurveSnapper)
            {
                TeachProperties.Instance.ActiveSnapper = TeachProperties.RayCastCurveSnapper;
            }
            else if (snapperName == TeachProperties.PrimitiveEdgeSnapper)
            {
                // The edge snapper snaps to edges only, with focus highlight off and faces and
                // frames off.
                TeachProperties.Instance.ActiveSnapper = TeachProperties.PrimitiveEdgeSnapper;

                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapIsFocusHighlightEnabled).Value = false;
                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapOnEdges).Value = true;
                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapOnFaces).Value = false;
                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapOnFrames).Value = false;
            }
            else if (snapperName == TeachProperties.PrimitiveManualSnapper)
            {
                // The manual snapper inverts the edge settings: focus highlight on, edges off,
                // faces and frames on.
                TeachProperties.Instance.ActiveSnapper = TeachProperties.PrimitiveManualSnapper;

                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapIsFocusHighlightEnabled).Value = true;
                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapOnEdges).Value = false;
                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapOnFaces).Value = true;
                TeachProperties.Instance.Properties.Keys
                    .First(p => p.Name == TeachProperties.PrimitiveSnapOnFrames).Value = true;
            }
        }
    }
}
