/*
 * Base class for motion inline forms. It keeps the configuration, subscribing to its
 * PropertyChanged in the constructor and unsubscribing on Dispose, and reacts to changes in motion
 * sync availability, team members and maximum Cartesian velocity. Parameter callbacks keep
 * dependent parameters in step: tool and base names become read-only at index 0, and base
 * parameters are shown only for Cartesian motion. The hidden IsBlendingEnabled and ApxEnabled
 * flags stay in sync with the optional BlendingType selector in both directions. DisplayText is
 * built from overridable pieces: point names, blending, velocity, data name, sync, tool and base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelneVel.Krl2.Annotations;
using NotNullAttribute = BelneVel.Krl2.Annotations.NotNullAttribute;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore.InlineForms
{
    public abstract class MotionInlineForm : InlineFormBase, IMotionInlineForm, IConfigurableInlineForm
    {
        /// <summary>
        /// Set while OnBlendingTypeChanged writes the two flags, so the flag callbacks do not write
        /// BlendingType back partway through.
        /// </summary>
        private bool blendingTypeChanged;
        /// <summary>
        /// Only AdjustBlendingParameters creates this selector, so derived forms that skip that
        /// call have none.
        /// </summary>
        private ICommandParameter blendingTypeParameter;

        protected MotionInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration) : base(technology, parameters)
        {
            // A null configuration throws here, before the event subscription that Dispose later
            // removes.
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            Configuration.PropertyChanged += OnConfigurationChanged;
            RegisterParameterChangedCallback("IsBlendingEnabled", OnBlendingEnabledChanged);
            RegisterParameterChangedCallback("ApxEnabled", OnApxEnabledChanged);
            RegisterParameterChangedCallback("ToolIndex", OnToolIndexChanged);
            RegisterParameterChangedCallback("BaseIndex", OnBaseIndexChanged);
            RegisterParameterChangedCallback("Point", OnPointChanged);
            RegisterParameterChangedCallback("MotionSync", OnMotionSyncChanged);
            // Run once at construction so visibility and read-only state match the initial point,
            // tool and base values.
            UpdateBaseParameters();
            UpdateToolName();
        }

        private void OnMotionSyncChanged(IParameterChangedContext context)
        {
            ConfigureMotionSync();
            UpdateTeamMembers();
        }

        /// <summary>
        /// The pieces are joined in order, each starting with its own space. Example: a global LIN
        /// point P1 with Near blending gives "LIN &lt;P1&gt; NEAR" followed by velocity, movement
        /// data, sync, tool and base.
        /// </summary>
        [PropertyChangedBy("PointName", "HelpPointName", "IsBlendingEnabled", "ApxEnabled", "PathVelocity", "PtpVelocity", "MovementDataName", 
            "ToolIndex", "BaseIndex", "ToolName", "BaseName", "Point", "MotionSync", "SyncId", "SyncList")]
        public override string DisplayText => Name + " " + GetPointNames() + GetBlending() + GetVelocity() + GetMoveDatName() + GetMotionSync() + GetTool() + GetBase();

        public bool ApxEnabled 
        {
            get { return GetParameterValue<bool>("ApxEnabled"); }
            set { SetParameterValue("ApxEnabled", value); }
        }

        public ITpBasisConfiguration Configuration { get; }

        public bool IsBlendingEnabled
        {
            get { return GetParameterValue<bool>("IsBlendingEnabled"); }
            set { SetParameterValue("IsBlendingEnabled", value); }
        }

        public abstract Motion Motion { get; }

        public virtual string MotionName => Motion.ToString();
        
        protected ICommandParameter ApproximationDistanceParameter => ParameterDictionary["ApproximationDistance"];

        protected void AdjustBlendingParameters()
        {
            ParameterDictionary["IsBlendingEnabled"].SetIsVisible(false);
            ParameterDictionary["ApxEnabled"].SetIsVisible(false);

            // The selector is not persistent; its value is derived from the two persisted flags by
            // UpdateBlendingType right after it is added.
            blendingTypeParameter = ParameterBuilder.CreateNew()
                .CreateStringParameter("BlendingType")
                .WithDisplayName(Resources.IsBlendingEnabledDisplayName)
                .WithAllowedValue("Off", Resources.BlendingTypeOffDisplayName)
                .WithAllowedValue("Cont", Resources.BlendingTypeContDisplayName)
                .WithAllowedValue("Near", Resources.BlendingTypeNearDisplayName)
                .WithGroup(Resources.MotionDataGroupName)
                .IsPersistent(false)
                .Parameter;
            RegisterParameterChangedCallback(blendingTypeParameter.Name, OnBlendingTypeChanged);
            AddParameter(blendingTypeParameter);
            UpdateBlendingType();
        }

        protected virtual void ConfigurationChanged(string propertyName)
        {
            // Configuration properties other than these three are ignored.
            switch (propertyName)
            {
                case nameof(ITpBasisConfiguration.MotionSyncAvailable):
                    ConfigureMotionSync();
                    break;
                case nameof(ITpBasisConfiguration.TeamMembers):
                    UpdateTeamMembers();
                    break;
                case nameof(ITpBasisConfiguration.MaximumCartesianVelocity):
                    UpdateMaximumCartesianVelocity();
                    break;
            }
        }

        private void UpdateTeamMembers()
        {
            MotionSync.UpdateTeamMembers(GetParameter("MotionSync.SyncList"), Configuration);
        }

        /// <summary>
        /// Applies all three configuration-dependent settings at once, whereas ConfigurationChanged
        /// applies only the one that changed.
        /// </summary>
        public virtual void Configure()
        {
            ConfigureMotionSync();
            UpdateTeamMembers();
            UpdateMaximumCartesianVelocity();
        }

        protected virtual void UpdateMaximumCartesianVelocity()
        {
            // Limits path velocity to the range from 0.001 up to the configured maximum. Forms
            // without a PathVelocity parameter are skipped.
            GetParameter("PathVelocity")?.SetRange(0.001, Configuration.MaximumCartesianVelocity);
        }

        private void ConfigureMotionSync()
        {
            var groupDisplayParameter = GetParameter("MotionSync")?.GetGroupDisplayBehaviour();
            if (groupDisplayParameter != null)
            {
                // When motion sync is available the group is shown folded; otherwise it
                // is hidden.
                groupDisplayParameter.DisplayMode = Configuration.MotionSyncAvailable ? DisplayModes.Fold : DisplayModes.Hidden;
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Configuration.PropertyChanged -= OnConfigurationChanged;
            }
            base.Dispose(disposing);
        }
        
        protected virtual string GetBase()
        {
            // Joint motions show no base. Otherwise, index 2 named Table gives " Base[2]: Table",
            // and an empty or whitespace name gives " Base[2]".
            if (ParameterDictionary.IsJointMotion())
            {
                return string.Empty;
            }

            string baseName = ParameterDictionary.GetBaseName();
            if (!string.IsNullOrWhiteSpace(baseName))
            {
                return $" Base[{ParameterDictionary.GetBaseIndex()}]: {baseName}";
            }
            return $" Base[{ParameterDictionary.GetBaseIndex()}]";
        }

        protected virtual string GetBlending()
        {
            // With blending off nothing is shown; with blending on, ApxEnabled chooses between
            // CONT and NEAR.
            if (!ParameterDictionary.IsBlendingEnabled())
            {
                return string.Empty;
            }
            if (!ParameterDictionary.IsApxEnabled())
            {
                return " CONT";
            }
            return " NEAR";
        }
        
        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new MotionStatementParameterImporter(this);
        }

        protected override IEnumerable<string> GetRequiredParameterNames()
        {
            // Only PointName is required.
            yield return "PointName";
        }

        protected virtual string GetMoveDatName()
        {
            return " " + ParameterDictionary.GetMovementDataName();
        }
        
        protected virtual string GetPointNames()
        {
            // Global points are wrapped in angle brackets, e.g. <P1>.
            if (!ParameterDictionary.IsGlobal())
            {
                return ParameterDictionary.GetPointName();
            }
            return "<" + ParameterDictionary.GetPointName() + ">";
        }
        
        protected virtual string GetTool()
        {
            // As in GetBase, joint motions show no tool. Tool 3 named Gripper gives "
            // Tool[3]:Gripper", with no space after the colon.
            if (ParameterDictionary.IsJointMotion())
            {
                return string.Empty;
            }

            string toolName = ParameterDictionary.GetToolName();
            if (!string.IsNullOrWhiteSpace(toolName))
            {
                return $" Tool[{ParameterDictionary.GetToolIndex()}]:{toolName}";
            }
            return $" Tool[{ParameterDictionary.GetToolIndex()}]";
        }
        
        protected virtual string GetVelocity()
        {
            // The lambda gives 2 as the fallback velocity.
            return " Vel=" + ParameterDictionary.GetPathVelocityAsString(() => 2) + " m/s";
        }
        
        protected virtual void OnBlendingEnabledChanged(IParameterChangedContext context)
        {
            // The approximation distance is shown only while blending is enabled.
            var visibility = context.Parameter.GetValue<bool>();
            ApproximationDistanceParameter.SetIsVisible(visibility);
            UpdateBlendingType();
        }
        
        protected void RemoveIgnoreFromOriType()
        {
            if (ParameterDictionary.TryGetValue("OriType", out ICommandParameter oriType))
            {
                oriType.RemoveAllowedValue("#IGNORE");
            }
        }

        private string GetMotionSync()
        {
            // Forms without a MotionSync parameter, or with a null value, show nothing.
            ICommandParameter parameter = GetParameter("MotionSync");
            if (parameter != null)
            {
                MotionSync motionSync = parameter.GetValue<MotionSync>();
                if (motionSync == null)
                {
                    return string.Empty;
                }
                return " Sync=" + motionSync.SyncId + " -> " + motionSync.ToMotionSyncFold();
            }
            return string.Empty;
        }

        private void OnApxEnabledChanged(IParameterChangedContext context)
        {
            UpdateBlendingType();
        }

        private void OnBaseIndexChanged(IParameterChangedContext context)
        {
            UpdateBaseName();
        }

        private void OnBlendingTypeChanged(IParameterChangedContext context)
        {
            try
            {
                // Example of what the guard prevents: choosing Near sets ApxEnabled first. Without
                // the guard, that flag's callback would see blending still off and reset the
                // selector to Off before IsBlendingEnabled is set.
                blendingTypeChanged = true;
                string value = context.Parameter.GetValue<string>();
                // Off sets both flags false, Cont enables blending without approximation, and Near
                // sets both true. Any other value throws, and the finally block clears the guard
                // even then.
                if (value == "Off")
                {
                    ApxEnabled = false;
                    IsBlendingEnabled = false;
                }
                else if (value == "Cont")
                {
                    ApxEnabled = false;
                    IsBlendingEnabled = true;
                }
                else if (value == "Near")
                {
                    ApxEnabled = true;
                    IsBlendingEnabled = true;
                }
                else
                    throw new InvalidOperationException("The value " + value + " is not allowed as ");
            }
            finally
            {
                blendingTypeChanged = false;
            }
        }

        private void OnConfigurationChanged(object sender, PropertyChangedEventArgs e)
        {
            ConfigurationChanged(e.PropertyName);
        }

        private void OnPointChanged(IParameterChangedContext context)
        {
            UpdateBaseParameters();
        }

        private void OnToolIndexChanged(IParameterChangedContext context)
        {
            UpdateToolName();
        }

        private void UpdateBaseName()
        {
            ICommandParameter baseIndex = ParameterDictionary["BaseIndex"];
            // BaseName is read-only when BaseIndex is 0, with a missing value also counting as 0.
            ParameterDictionary["BaseName"].SetIsReadonly(baseIndex.GetValue(() => 0) == 0);
        }

        private void UpdateBaseParameters()
        {
            void ShowBaseParameters(bool value)
            {
                ParameterDictionary["BaseIndex"].SetIsVisible(value);
                ParameterDictionary["BaseName"].SetIsVisible(value);
            }
            // Base index and name are visible only for Cartesian motion, and the read-only state
            // of the name is refreshed too.
            ShowBaseParameters(ParameterDictionary.IsCartesianMotion());
            UpdateBaseName();
        }

        private void UpdateBlendingType()
        {
            // Skipped while the selector itself is setting the flags.
            if (blendingTypeChanged)
            {
                return;
            }
            if (ParameterDictionary.IsBlendingEnabled())
            {
                blendingTypeParameter.Value = ParameterDictionary.IsApxEnabled() ? "Near" : "Cont"; 
            }
            else
            {
                blendingTypeParameter.Value = "Off";
            }
        }

        private void UpdateToolName()
        {
            ICommandParameter toolIndex = ParameterDictionary["ToolIndex"];
            // ToolName is read-only when ToolIndex is 0 or has no value.
            ParameterDictionary["ToolName"].SetIsReadonly(toolIndex.GetValue(() => 0) == 0);
        }
    }
}
