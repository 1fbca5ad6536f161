using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Provides functionality to access spline related actions, which are, due to performance reasons, stored in the KRL application.
    /// Use these properties to adjust spline motions.
    /// </summary>
    public class SplineActions : ParameterContainer, ICloneable
    {
        private readonly ICommandParameter splineLogicNameParameter;

        /// <summary>
        /// initializes a new instance of a <see cref="SplineActions"/> class.
        /// </summary>
        public SplineActions()
            : base(CreateSplineActionParameters(), true)
        {
            // Captured once here so that visibility updates do not repeat the lookup.
            this.splineLogicNameParameter = GetParameter("SplineLogicName");
        }
        
        ///<returns>Returns or sets if <see cref="ConditionalStop"/> can be configured for <see cref="SplineMotion"/>.</returns>
        public bool ConditionalStopEnabled
        {
            get => GetParameter("ConditionalStop").IsVisible();
            set => GetParameter("ConditionalStop").SetIsVisible(value);
        }

        ///<returns>Returns the <see cref="ConditionalStop"/> or<see langword="null" /> if not enabled.</returns>
        public ConditionalStop ConditionalStop
        {
            // The null fallback means the getter returns null when the parameter does not supply a
            // value.
            get => GetParameterValue<ConditionalStop>("ConditionalStop", p => null);
            set => SetParameterValue("ConditionalStop", value);
        }

        ///<returns>Returns the <see cref="SplineTriggers"/> or<see langword="null" /> if not enabled.</returns>
        public SplineTriggers SplineTriggers
        {
            get => GetParameterValue<SplineTriggers>("Triggers", p => null);
            set => SetParameterValue("Triggers", value);
        }

        /// <summary>
        /// <returns>Returns the <see cref="ConstantVelocity"/> or<see langword="null" /> if not enabled.</returns>
        /// </summary>
        public ConstantVelocity ConstantVelocity
        {
            get => GetParameterValue<ConstantVelocity>("ConstantVelocity", p => null);
            set => SetParameterValue("ConstantVelocity", value);
        }

        ///<returns>Returns or sets if <see cref="ConstantVelocity"/> can be configured for <see cref="SplineMotion"/>.</returns>
        public bool ConstantVelocityEnabled
        {
            get => GetParameter("ConstantVelocity").IsVisible();
            set => GetParameter("ConstantVelocity").SetIsVisible(value);
        }

        /// <summary>
        /// Returns if at least one action is configured.
        /// </summary>
        public bool Enabled
        {
            // A null triggers value counts as not enabled.
            get { return ConditionalStop != null || ConstantVelocity != null || SplineTriggers?.Enabled == true; }            
        }

        public string SplineLogicName
        {
            // "ADAT" is used when no value is available.
            get { return GetParameterValue("SplineLogicName", p => "ADAT"); }
            set { SetParameterValue("SplineLogicName", value); }
        }

        /// <inheritdoc />
        protected override void ParameterRemovedOverride(object sender, ParameterEventArgs e)
        {
            // These overrides replace the base handlers without calling them, and only keep the
            // logic name visible while any action is enabled.
            UpdateParameterVisibility();
        }

        /// <inheritdoc />
        protected override void ParameterAddedOverride(object sender, ParameterEventArgs e)
        {
            UpdateParameterVisibility();
        }

        /// <inheritdoc />
        protected override void ParameterChangedOverride(object sender, ParameterChangedEventArgs e)
        {
            UpdateParameterVisibility();
        }

        private void UpdateParameterVisibility()
        {
            splineLogicNameParameter?.SetIsVisible(Enabled);
        }

        private static IDictionary<string, ICommandParameter> CreateSplineActionParameters()
        {
            return SplineParameterBuilder.CreateNew()
                .AddSplineLogicName()
                .AddConditionalStop()
                .AddConstantVelocity()
                .AddTriggers()
                .ToDictionary();
        }
        
        /// <inheritdoc />
        public object Clone()
        {
            // The new instance already has the default parameters; values are then copied over by
            // name.
            SplineActions clone = new SplineActions();

            foreach (ICommandParameter parameter in Parameters)
            {
                // ICloneable values are cloned; any other value, including a mutable reference, is
                // shared with the original.
                object name = parameter.Value is ICloneable cloner ? cloner.Clone() : parameter.Value;
                clone.SetParameterValue(parameter.Name, name);
            }
            
            return clone;
        }
    }
}
