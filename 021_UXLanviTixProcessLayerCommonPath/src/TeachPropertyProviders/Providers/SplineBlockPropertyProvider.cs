/*
 * Builds the three spline-block descriptors (angle, minimum distance, maximum distance) for the
 * Expert teach view and keeps their editability and bounds in step with each other.
 * GetExpertProperties assigns each descriptor field as it is enumerated. Once the consumer runs
 * past the last descriptor, it subscribes to the spline detection-mode property, cross-links the
 * minimum and maximum through threshold validators, and applies the initial read-only state. After
 * that, three change handlers share the descriptor and wrapper fields. One re-syncs the wrappers,
 * one toggles read-only from the detection mode, and one toggles read-only from the angle.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using UX.LanviTix.ProcessLayer.Common.General.Extensions;
    using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
    using UX.LanviTix.ProcessLayer.Shared;
    using UX.LanviTix.ProcessLayer.Shared.ValidationRule;
    using global::LanviTix.Properties;

    using KR = Path.Properties.Resources;

    /// <summary>
    /// PropertyProvider for the Teaching of Spline-Blocks
    /// </summary>
    [Export(typeof(IPathTeachPropertyProvider))]
    public class SplineBlockPropertyProvider : IPathTeachPropertyProvider
    {
        #region Private Fields


        /// <summary>
        /// Holds the current maximum distance; the minimum-distance validator reads its Value as
        /// its bound, so it must be updated whenever the maximum changes.
        /// </summary>
        private ValidatorDependencyWrapper _dependencyMaxValidatorDependency;

        /// <summary>
        /// Holds the current minimum distance; the maximum-distance validator reads its Value as
        /// its bound.
        /// </summary>
        private ValidatorDependencyWrapper _dependencyMinValidatorDependency;

        /// <summary>
        /// Null until GetExpertProperties has been enumerated past its first item; handlers use
        /// these descriptor fields, so their order of assignment matters.
        /// </summary>
        private SimPropertyDescriptor _insertSplDistance90;

        private SimPropertyDescriptor _insertSplMaxDistance;

        private SimPropertyDescriptor _insertSplMinDistance;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Gets the relevant Properties to a specific TeachWindow-ViewKind
        /// </summary>
        /// <param name="viewKind">The view kind.</param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            // Quick returns an empty sequence, so no spline fields or handlers are ever set up for
            // that view; any other enum value throws.
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
#pragma warning disable IDE1006 // Naming Styles
                    {
                        return Enumerable.Empty<IPropertyDescriptor>();
                    }
                case PathTeachViewKind.Expert:
                    {
                        // Returns a lazy iterator; nothing is created or subscribed until the
                        // caller enumerates it.
                        return this.GetExpertProperties();
                    }
                default:
                    throw new NotSupportedException(
                        $"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Must run only after both distance descriptors exist, since it reads their Values as
        /// doubles; a non-double Value throws on the cast.
        /// </summary>
        private void AddDynamicDependencyValidation()
        {
            this._dependencyMaxValidatorDependency = new ValidatorDependencyWrapper { Value = (double)this._insertSplMaxDistance.Value };

            // Bounds the minimum by the live maximum: with min 5 and max 20, the minimum is
            // checked against a Maximum threshold of 20.
            this._insertSplMinDistance.AddValidation(
                new ThresholdValueValidator
                {
                    ThresholdType = ThresholdType.Maximum,
                    ThresholdWrapper = this._dependencyMaxValidatorDependency
                });
            // Both distance descriptors share one handler, so editing either one refreshes both
            // wrapper values.
            this._insertSplMinDistance.As<AdaptablePropertyDescriptor>().PropertyChanged += this.InsertSplMinMaxDistance_PropertyChanged;

            this._dependencyMinValidatorDependency = new ValidatorDependencyWrapper { Value = (double)this._insertSplMinDistance.Value };

            // Mirror of the rule above: with min 5 and max 20, the maximum is checked against a
            // Minimum threshold of 5.
            this._insertSplMaxDistance.AddValidation(
                new ThresholdValueValidator
                {
                    ThresholdType = ThresholdType.Minimum,
                    ThresholdWrapper = this._dependencyMinValidatorDependency
                });

            this._insertSplMaxDistance.As<AdaptablePropertyDescriptor>().PropertyChanged += this.InsertSplMinMaxDistance_PropertyChanged;
        }

        /// <summary>
        /// The statements after the third yield run only if the caller enumerates to the end. Each
        /// full enumeration creates new descriptors and attaches another detection-mode handler.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            this._insertSplDistance90 = PropertySetup
               .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.InsertSplDistance90))
               .WithDisplayName(KR.SplineAngle)
               .WithCategory(PathTeachCategory.SplineBlockParameters)
               .SetUnit("°")
               .UseSliderWithTextBox();
            // Subscribed before the yield so the angle rule is active as soon as the descriptor
            // reaches the caller.
            this._insertSplDistance90.As<AdaptablePropertyDescriptor>().PropertyChanged += this.InsertSplDistance90_PropertyChanged;

            yield return this._insertSplDistance90;

            this._insertSplMinDistance = PropertySetup
               .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.InsertSplMinDistance))
               .WithDisplayName(KR.SplineMinDistance)
               .WithCategory(PathTeachCategory.SplineBlockParameters)
               .SetUnit("mm");
            yield return this._insertSplMinDistance;

            this._insertSplMaxDistance = PropertySetup
               .For(TeachProperties.Instance.Properties.Keys.First(p => p.Name == SnapperPropertyNames.InsertSplMaxDistance))
               .WithDisplayName(KR.SplineMaxDistance)
               .WithCategory(PathTeachCategory.SplineBlockParameters)
               .SetUnit("mm");
            yield return this._insertSplMaxDistance;

            // Watches the shared spline detection-mode property so all three descriptors follow
            // it.
            TeachProperties.Instance.Properties.Keys
               .First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_SPLINE)
               .As<System.ComponentModel.INotifyPropertyChanged>()
               .PropertyChanged += this.SplineBlockPropertyProvider_PropertyChanged;

            this.AddDynamicDependencyValidation();

            // Invoked directly with null arguments to apply the current detection mode once,
            // before any change event occurs.
            this.SplineBlockPropertyProvider_PropertyChanged(this, null);
        }

        /// <summary>
        /// Reads the angle from the shared TeachProperties entry, not from the sender. Whichever
        /// handler runs last decides the read-only state of the distances.
        /// </summary>
        private void InsertSplDistance90_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var prop = TeachProperties.Instance.Properties
                                      .Keys.First(p => p.Name == SnapperPropertyNames.InsertSplDistance90);

            // True means read-only despite the name. With AllowedMinimum 0 and Value 0, both
            // distances lock; with Value 30 they become editable again.
            var write = ((double)prop.Value).Equals((double)prop.AllowedMinimum);
            this._insertSplMinDistance.SetIsReadOnly(write);
            this._insertSplMaxDistance.SetIsReadOnly(write);
        }

        private void InsertSplMinMaxDistance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Both wrappers are refreshed regardless of which distance raised the event, keeping
            // each validator's bound current.
            this._dependencyMinValidatorDependency.Value = (double)this._insertSplMinDistance.Value;
            this._dependencyMaxValidatorDependency.Value = (double)this._insertSplMaxDistance.Value;
        }

        private void SplineBlockPropertyProvider_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The detection-mode Value must be a boxed bool or the cast throws; false makes all
            // three descriptors read-only.
            var setPropsReadonly = !(bool)TeachProperties.Instance.Properties
                                     .Keys.First(p => p.Name == SnapperPropertyNames.DETECTION_MODE_SPLINE).Value;

            // Null-conditional because a descriptor field may not have been assigned yet.
            this._insertSplDistance90?.SetIsReadOnly(setPropsReadonly);
            this._insertSplMinDistance?.SetIsReadOnly(setPropsReadonly);
            this._insertSplMaxDistance?.SetIsReadOnly(setPropsReadonly);
        }

        #endregion Private Methods
    }
}
