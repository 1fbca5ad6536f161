/*
 * Shared base for spline elements such as SPTP. It hides the boolean IsBlendingEnabled flag behind
 * a visible Off/Cont BlendingType choice and keeps the two in step. The constructor adds
 * BlendingType, removes "#IGNORE" from the allowed orientation types, and makes the tool and base
 * names read-only whenever their index is 0. DisplayText leaves out blending, tool and base while
 * the element is inside a spline block. The KRL code generator is cached here and rebuilt lazily
 * after block membership changes.
 */
using BelneVel.Krl2.Annotations;
using NotNullAttribute = BelneVel.Krl2.Annotations.NotNullAttribute;
using System;
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <summary>
    ///   Base class for SPTP and EMOVE spline inline forms
    /// </summary>
    public abstract class SplineInlineForm : SplineInlineFormBase
    {
        #region Fields

        /// <summary>
        /// True while OnBlendingTypeChanged is writing IsBlendingEnabled. While it is set,
        /// UpdateBlendingType does not write back to BlendingType in the middle of that change.
        /// </summary>
        private bool blendingTypeChanged;
        /// <summary>
        /// Created in AdjustBlendingParameters during construction. UpdateParametersOnBlockChange
        /// reads its Name, so the parameter must exist before any block change.
        /// </summary>
        private ICommandParameter blendingTypeParameter;
        /// <summary>
        /// This cache is separate from the base class field of the same name, because this class
        /// overrides GetKrlCodeGenerator.
        /// </summary>
        private ISplineElementCodeGenerator codeGenerator;
        /// <summary>
        /// Set by UpdateParametersOnBlockChange, so the next GetKrlCodeGenerator call creates a
        /// fresh generator.
        /// </summary>
        private bool rebuildCodeGenerator;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// AdjustBlendingParameters runs first so BlendingType exists before any callback can touch
        /// it. The final UpdateToolName and UpdateBaseName calls set the initial read-only state
        /// from the current indexes.
        /// </summary>
        protected SplineInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration)
            : base(technology, parameters, configuration)
        {
            AdjustBlendingParameters();
            // The "OriType" parameter may be absent, so TryGetValue guards the removal.
            if (ParameterDictionary.TryGetValue("OriType", out var oriType))
            {
                oriType.RemoveAllowedValue("#IGNORE");
            }
            RegisterParameterChangedCallback("IsBlendingEnabled", OnBlendingEnabledChanged);
            RegisterParameterChangedCallback("ToolIndex", OnToolIndexChanged);
            RegisterParameterChangedCallback("BaseIndex", OnBaseIndexChanged);
            UpdateToolName();
            UpdateBaseName();
        }

        #endregion

        #region Public Properties

        [PropertyChangedBy(
            "PointName",
            "HelpPointName",
            nameof(IsBlendingEnabled),
            "PathVelocity",
            "PtpVelocity",
            "MovementDataName",
            "ToolIndex",
            "BaseIndex",
            "ToolName",
            "BaseName",
            "IsGlobal",
            nameof(VelocityFieldEnabled),
            nameof(MovementParameterFieldEnabled),
            nameof(CollisionDetectionFieldEnabled),
            "ConditionalStop",
            "ConstantVelocity",
            "SplineLogicName",
            "SplineActions",
            "SyncId",
            "SyncList")]
        public override string DisplayText
        {
            // Inside a block the text has name, points, velocity, movement data, sync, collision
            // detection and logic name. Outside a block it also has CONT, tool and base. For
            // example, an element outside a block with blending on and tool 1 named Gripper shows
            // "... CONT ... Tool[1]:Gripper Base[0]".
            get
            {
                if (InsideBlock)
                {
                    return Name + " " +
                           GetPointNames() +
                           GetVelocity() +
                           GetMoveDatName() +
                           GetMotionSync() +
                           GetCollisionDetection() +
                           GetSplineLogicName();
                }
                return Name + " " +
                       GetPointNames() +
                       GetBlending() +
                       GetVelocity() +
                       GetMoveDatName() +
                       GetMotionSync() +
                       GetTool() +
                       GetBase() +
                       GetCollisionDetection() +
                       GetSplineLogicName();
            }
        }

        /// <summary>
        /// Hidden in the UI by AdjustBlendingParameters and edited through BlendingType instead.
        /// The fallback is false when no value is set.
        /// </summary>
        public bool IsBlendingEnabled
        {
            get { return this.GetParameterValue("IsBlendingEnabled", p => default(bool)); }
            set { this.SetParameterValue("IsBlendingEnabled", value); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Shown only while blending is on; see OnBlendingEnabledChanged.
        /// </summary>
        protected ICommandParameter ApproximationDistanceParameter
        {
            get { return ParameterDictionary["ApproximationDistance"]; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The name follows ": " only when it is not blank. For example, index 2 with name Table
        /// gives " Base[2]: Table", and a blank name gives " Base[2]".
        /// </summary>
        protected virtual string GetBase()
        {
            string baseName = ParameterDictionary.GetBaseName();
            if (!string.IsNullOrWhiteSpace(baseName))
            {
                return $" Base[{ParameterDictionary.GetBaseIndex()}]: {baseName}";
            }
            return $" Base[{ParameterDictionary.GetBaseIndex()}]";
        }

        protected virtual string GetBlending()
        {
            if (ParameterDictionary.IsBlendingEnabled())
            {
                return " CONT";
            }
            return string.Empty;
        }

        /// <summary>
        ///   Returns the KRL code generator for this inline form.
        /// </summary>
        /// <returns>The KRL code generator.</returns>
        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            // The generator is created on the first call and recreated after a block change has
            // set rebuildCodeGenerator.
            if (codeGenerator == null || rebuildCodeGenerator)
            {
                rebuildCodeGenerator = false;
                codeGenerator = CreateKrlCodeGenerator();
            }
            return codeGenerator;
        }

        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new SingleSplineParameterImporter(this);
        }

        /// <summary>
        /// Unlike GetBase, there is no space after the colon: " Tool[1]:Gripper".
        /// </summary>
        protected virtual string GetTool()
        {
            string toolName = ParameterDictionary.GetToolName();
            if (!string.IsNullOrWhiteSpace(toolName))
            {
                return $" Tool[{ParameterDictionary.GetToolIndex()}]:{toolName}";
            }
            return $" Tool[{ParameterDictionary.GetToolIndex()}]";
        }

        /// <summary>
        /// Shows the approximation distance only while blending is on, then mirrors the flag into
        /// BlendingType.
        /// </summary>
        protected virtual void OnBlendingEnabledChanged(IParameterChangedContext context)
        {
            ApproximationDistanceParameter.SetIsVisible(IsBlendingEnabled);
            UpdateBlendingType();
        }

        protected override void UpdateMovementDataVisibility()
        {
            SetIsVisible("MovementDataName", MovementParameterFieldEnabled);
            SetIsVisible("AxisVelocity", MovementParameterFieldEnabled);
            SetIsVisible("AxisAcceleration", MovementParameterFieldEnabled);
            SetIsVisible("OriType", MovementParameterFieldEnabled);
        }

        protected override void UpdateParametersOnBlockChange()
        {
            base.UpdateParametersOnBlockChange();
            // BlendingType is shown only outside a block. The cached generator is also marked
            // stale for the new block state.
            SetIsVisible(blendingTypeParameter.Name, !InsideBlock);
            rebuildCodeGenerator = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the raw flag and builds a non-persistent string parameter with two allowed values,
        /// "Off" and "Cont". The callback is registered before the parameter is added, and
        /// UpdateBlendingType then seeds its value from the stored flag.
        /// </summary>
        private void AdjustBlendingParameters()
        {
            SetIsVisible(nameof(IsBlendingEnabled), false);
            blendingTypeParameter = ParameterBuilder.CreateNew()
                                                .CreateStringParameter(@"BlendingType")
                                                .WithDisplayName(Resources.IsBlendingEnabledDisplayName)
                                                .WithAllowedValue(@"Off", Resources.BlendingTypeOffDisplayName)
                                                .WithAllowedValue(@"Cont", Resources.BlendingTypeContDisplayName)
                                                .WithGroup(Resources.MotionDataGroupName)
                                                .IsPersistent(false)
                                                .Parameter;
            RegisterParameterChangedCallback(blendingTypeParameter.Name, OnBlendingTypeChanged);
            AddParameter(blendingTypeParameter);
            UpdateBlendingType();
        }

        private void OnBaseIndexChanged(IParameterChangedContext context)
        {
            UpdateBaseName();
        }

        /// <summary>
        /// Raises the guard flag so that, if setting IsBlendingEnabled triggers
        /// OnBlendingEnabledChanged, UpdateBlendingType returns early. The finally block clears the
        /// guard even when an exception is thrown.
        /// </summary>
        private void OnBlendingTypeChanged(IParameterChangedContext context)
        {
            try
            {
                blendingTypeChanged = true;
                string blendingType = context.Parameter.GetValue<string>();
                if (blendingType == @"Off")
                {
                    IsBlendingEnabled = false;
                    return;
                }
                if (blendingType == @"Cont")
                {
                    IsBlendingEnabled = true;
                    return;
                }
                // Any value other than "Off" or "Cont" throws InvalidOperationException.
                throw new InvalidOperationException($@"The value {blendingType} is not allowed as ");
            }
            finally
            {
                blendingTypeChanged = false;
            }
        }

        private void OnToolIndexChanged(IParameterChangedContext context)
        {
            UpdateToolName();
        }

        private void UpdateBaseName()
        {
            ICommandParameter baseIndexParameter = ParameterDictionary["BaseIndex"];
            ICommandParameter commandParameter = ParameterDictionary["BaseName"];
            // The base name is editable only for a non-zero base index. A missing index value
            // counts as 0.
            commandParameter.SetIsReadonly(baseIndexParameter.GetValue(() => 0) == 0);
        }

        /// <summary>
        /// Skipped while a BlendingType edit is in progress. Otherwise an enabled flag maps to
        /// "Cont" and a disabled one to "Off".
        /// </summary>
        private void UpdateBlendingType()
        {
            if (blendingTypeChanged)
            {
                return;
            }
            if (ParameterDictionary.IsBlendingEnabled())
            {
                blendingTypeParameter.Value = @"Cont";
            }
            else
            {
                blendingTypeParameter.Value = @"Off";
            }
        }

        private void UpdateToolName()
        {
            ICommandParameter toolIndexParameter = ParameterDictionary["ToolIndex"];
            ICommandParameter commandParameter = ParameterDictionary["ToolName"];
            // The tool name is editable only for a non-zero tool index. A missing index value
            // counts as 0.
            commandParameter.SetIsReadonly(toolIndexParameter.GetValue(() => 0) == 0);
        }

        #endregion
    }
}
