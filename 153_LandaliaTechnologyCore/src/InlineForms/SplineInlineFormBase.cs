/*
 * Common base for spline and motion inline forms. It keeps parameter visibility, required flags,
 * display text and the KRL code generator consistent with whether the element sits in a spline
 * block. Changing SplineBlock between null and a block calls OnAdded or OnRemoved; both rerun
 * UpdateParametersOnBlockChange and mark the cached generator for rebuild. Parameter callbacks
 * registered in the constructor, plus the configuration's PropertyChanged handler, refresh
 * visibility, motion-sync display, team members and the path-velocity range. Dispose removes the
 * configuration subscription.
 */
using System;
using BelneVel.Krl2.Annotations;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <summary>
    ///   Base form for all spline and motion inline form
    /// </summary>
    /// <seealso cref="Landalia.TechnologyCore.InlineForms.InlineFormBase" />
		public abstract class SplineInlineFormBase : InlineFormBase, IMotionInlineForm, ISplineBlockElement, IConfigurableInlineForm
		{
			#region Fields

			/// <summary>
			/// Cached generator, recreated lazily by GetKrlCodeGenerator.
			/// </summary>
			private ISplineElementCodeGenerator codeGenerator;

			/// <summary>
			/// One-shot flag set by IgnoreNextUpdate. The next UpdateParametersOnBlockChange clears
			/// it and returns without changing anything.
			/// </summary>
			private bool ignoreNextUpdate;

			private bool rebuildCodeGenerator;

			/// <summary>
			/// Backing field for SplineBlock; null means the element is not in a block.
			/// </summary>
			private ISplineBlockInlineForm splineBlock;

			#endregion

			#region Constructors and Destructors

			protected SplineInlineFormBase(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters,
				ITpBasisConfiguration configuration)
				: base(technology, parameters)
			{
				// The configuration is required. The PropertyChanged subscription made here is
				// removed in Dispose.
				Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
				Configuration.PropertyChanged += OnConfigurationChanged;
				RegisterParameterChangedCallback(nameof(VelocityFieldEnabled), OnVelocityEnabledChanged);
				RegisterParameterChangedCallback(nameof(MovementParameterFieldEnabled),
					c => OnMovementParameterFieldEnabledChanged());
				RegisterParameterChangedCallback(nameof(CollisionDetectionFieldEnabled),
					c => OnCollisionDetectionFieldEnabledChanged());
				RegisterParameterChangedCallback(nameof(MotionSync), OnMotionSyncChanged);
				// These calls apply the initial visibility from the stored flags. They are virtual
				// calls made before any derived constructor body runs, so overrides reached from
				// here must not depend on fields that a derived constructor sets.
				OnCollisionDetectionFieldEnabledChanged();
				OnMovementParameterFieldEnabledChanged();
			}

			private void OnMotionSyncChanged(IParameterChangedContext context)
			{
				// Refreshes group and sync-list visibility first, then the team member list.
				ConfigureMotionSync();
				ConfigureTeamMembers();
			}

			private void ConfigureTeamMembers()
			{
				// The nested parameter is addressed by a dotted path and is skipped when it is
				// absent.
				ICommandParameter syncListParameter = GetParameter("MotionSync.SyncList");
				if (syncListParameter != null)
				{
					MotionSync.UpdateTeamMembers(syncListParameter, Configuration);
				}
			}

			#endregion

			#region Public Properties

			public abstract Motion Motion { get; }

			[PropertyChangedBy(
				"PointName",
				"HelpPointName",
				"IsBlendingEnabled",
				"PathVelocity",
				"MovementDataName",
				"ToolIndex",
				"BaseIndex",
				"ToolName",
				"BaseName",
				"IsGlobal",
				nameof(VelocityFieldEnabled),
				nameof(MovementParameterFieldEnabled),
				nameof(CollisionDetectionFieldEnabled),
				"SplineLogicName")]
			public override string DisplayText
			{
				get
				{
					return Name + " " +
								 GetPointNames() +
								 GetVelocity() +
								 GetMoveDatName() +
                 GetCollisionDetection() +
								 GetSplineLogicName();
				}
			}

			/// <summary>
			/// Defaults to the enum member name of Motion.
			/// </summary>
			public virtual string MotionName => Motion.ToString();

			/// <summary>
			///   The spline block this inline form is currently a part of.
			///   If it is NULL this inline form is not part of a spline block.
			/// </summary>
			public ISplineBlockInlineForm SplineBlock
			{
				get => splineBlock;
				// Only changes between null and non-null have an effect. Assigning a different
				// non-null block while already in one leaves the field unchanged, so a move
				// between blocks must pass through null.
				set
				{
					// Check for no change.
					if (ReferenceEquals(splineBlock, value))
						return;

					// Notify remove
					if (splineBlock != null && value == null)
					{
						// The field is cleared before OnRemoved so that InsideBlock is already
						// false inside the handler.
						splineBlock = null;
						OnRemoved();
					}

					// Notify add
					if (splineBlock == null && value != null)
					{
						// The field is assigned before OnAdded so that InsideBlock is already true
						// inside the handler.
						splineBlock = value;
						OnAdded();
					}
				}
			}

			public bool CollisionDetectionFieldEnabled
			{
				get { return this.GetParameterValue("CollisionDetectionFieldEnabled", p => default(bool)); }
				set { this.SetParameterValue("CollisionDetectionFieldEnabled", value); }
			}

			public ITpBasisConfiguration Configuration { get; }

			public bool MovementParameterFieldEnabled
			{
				get { return this.GetParameterValue("MovementParameterFieldEnabled", p => default(bool)); }
				set { this.SetParameterValue("MovementParameterFieldEnabled", value); }
			}

			public bool VelocityFieldEnabled
			{
				get { return this.GetParameterValue("VelocityFieldEnabled", p => default(bool)); }
				set { this.SetParameterValue("VelocityFieldEnabled", value); }
			}

			/// <summary>
			/// The fallback -1 applies when no value is set, and it prints as collision detection
			/// OFF.
			/// </summary>
			protected int CollisionDetectionSetNumber => this.GetParameterValue("CollisionDetectionSetNumber", p => -1);

			#endregion

			#region Properties

			protected bool InsideBlock => SplineBlock != null;

			#endregion

			#region Public Methods and Operators

			public abstract bool CanBeAdded(ISplineBlockInlineForm splineBlock);

			/// <summary>
			///   Called when this inline form was added to a spline block.
			/// </summary>
			public virtual void OnAdded()
			{
				UpdateParametersOnBlockChange();
				rebuildCodeGenerator = true;
			}

			/// <summary>
			///   Called when this inline form was removed from a spline block.
			/// </summary>
			public virtual void OnRemoved()
			{
				UpdateParametersOnBlockChange();
				rebuildCodeGenerator = true;
			}

			#endregion

			/// <summary>
			/// Lets code in the same assembly suppress exactly one following block-change update.
			/// </summary>
			internal void IgnoreNextUpdate()
			{
				ignoreNextUpdate = true;
			}

			#region Methods

			protected virtual void ConfigurationChanged(string propertyName)
			{
				// Only these three configuration properties are handled; changes to any other
				// property are ignored.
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

			protected void ConfigureMotionSync()
			{
				// The whole MotionSync group is hidden when the configuration reports motion sync
				// as unavailable. Sync-list visibility is then recomputed.
				IGroupDisplayBehaviour groupDisplay = GetParameter("MotionSync")?.GetGroupDisplayBehaviour();
				if (groupDisplay != null)
				{
					groupDisplay.DisplayMode = Configuration.MotionSyncAvailable ? DisplayModes.Normal : DisplayModes.Hidden;
				}
				UpdateSyncListVisibility();
			}

			protected void UpdateSyncListVisibility()
			{
				// Nothing happens when there is no MotionSync value or no SyncList inside it.
				// Otherwise the list is shown only outside a block.
				MotionSync motionSync = this.GetParameterValue("MotionSync", p => default(MotionSync));
				if (motionSync == null) return;
				ICommandParameter syncListParameter = motionSync.GetParameter("SyncList");
				if (syncListParameter == null) return;
				syncListParameter.SetIsVisible(!InsideBlock);
			}

			/// <summary>
			///   Performs the disposal.
			/// </summary>
			/// <param name="disposing"><see langword="true" /> on explicit disposal.</param>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					Configuration.PropertyChanged -= OnConfigurationChanged;
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// For example, set 5 gives " ColDectect[5]", set 0 or -1 gives " ColDectect=OFF", and
			/// a disabled flag gives an empty string.
			/// </summary>
			protected virtual string GetCollisionDetection()
			{
        if (CollisionDetectionFieldEnabled)
        {
          if(CollisionDetectionSetNumber > 0)
            return $" ColDectect[{CollisionDetectionSetNumber}]";
          return " ColDectect=OFF";
        }
        return string.Empty;
			}

			protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
			{
				// RunsInsideBlock is copied only when the generator is created, so block changes
				// must set rebuildCodeGenerator, as OnAdded and OnRemoved do.
				if (codeGenerator == null || rebuildCodeGenerator)
				{
					rebuildCodeGenerator = false;
					codeGenerator = CreateKrlCodeGenerator();
					codeGenerator.RunsInsideBlock = InsideBlock;
				}
				return codeGenerator;
			}

			protected override IKrlLanguageImporter GetKrlParameterImporter()
			{
				return new SingleSplineParameterImporter(this);
			}

			/// <summary>
			/// Inside a block only the sync id is shown. Outside a block the id is followed by
			/// "-&gt;" and the ToMotionSyncFold text.
			/// </summary>
			protected virtual string GetMotionSync()
			{
				ICommandParameter commandParameter = GetParameter("MotionSync");
				if (commandParameter != null)
				{
					var motionSync = commandParameter.GetValue<MotionSync>();
					if (motionSync == null)
						return string.Empty;
					if (InsideBlock)
						return $" Sync={motionSync.SyncId}";
					return $" Sync={motionSync.SyncId} -> {motionSync.ToMotionSyncFold()}";
				}
				return string.Empty;
			}

			protected virtual string GetMoveDatName()
			{
				if (!MovementParameterFieldEnabled)
					return string.Empty;
				return $" {ParameterDictionary.GetMovementDataName()}";
			}

			/// <summary>
			/// Global points are wrapped in angle brackets, for example "&lt;P1&gt;".
			/// </summary>
			protected virtual string GetPointNames()
			{
				if (!ParameterDictionary.IsGlobal())
				{
					return ParameterDictionary.GetPointName();
				}
				return $"<{ParameterDictionary.GetPointName()}>";
			}

		  protected string GetSplineLogicName()
		  {
		    // The null-conditional checks make a missing SplineActions yield an empty string. The
		    // logic name appears only when a conditional stop or a constant velocity is set.
		    SplineActions splineAction = ParameterDictionary.GetSplineActions();
        if (splineAction?.ConditionalStop != null || splineAction?.ConstantVelocity != null)
          return $" {splineAction.SplineLogicName}";

        return string.Empty;
		  }

			protected virtual string GetVelocity()
			{
				if (!VelocityFieldEnabled)
				{
					return string.Empty;
				}
				// 2.0 is the fallback passed to GetPathVelocityAsString when no path velocity is
				// stored.
				ICommandParameter pathVelocityParameter = ParameterDictionary["PathVelocity"];
				return $" Vel={ParameterDictionary.GetPathVelocityAsString(() => 2.0)} {pathVelocityParameter.GetUnit()}";
			}

			protected virtual void UpdateCollisionDetectionVisibility()
			{
				SetIsVisible(nameof(CollisionDetectionSetNumber), CollisionDetectionFieldEnabled);
			}

			protected virtual void UpdateFrameDataRequired()
			{
				// The frame variable is required only outside a block.
				if (GetParameter("FrameData") is VariableCommandParameter variable)
				{
					variable.VariableRequired = !InsideBlock;
				}
			}

			protected virtual void UpdateMovementDataRequired()
			{
				// Movement data is required outside a block, and inside a block only while
				// movement parameters are enabled.
				if (GetParameter("MovementData") is VariableCommandParameter variable)
				{
					variable.VariableRequired = MovementParameterFieldEnabled || !InsideBlock;
				}
			}

			/// <summary>
			/// Each enable flag is shown only inside a block and is reset to !InsideBlock. Outside
			/// a block the features are therefore forced on; inside a block they start off but can
			/// be switched on again. The flags are set before the dependent field visibility is
			/// computed from MovementParameterFieldEnabled.
			/// </summary>
			protected virtual void UpdateParametersOnBlockChange()
			{
				if (ignoreNextUpdate)
				{
					ignoreNextUpdate = false;
					return;
				}
				// Velocity parameter support only outside spline block.
				SetIsVisible(nameof(VelocityFieldEnabled), InsideBlock);
				VelocityFieldEnabled = !InsideBlock;
				// Motion parameers support only outside spline block.
				SetIsVisible(nameof(MovementParameterFieldEnabled), InsideBlock);
				MovementParameterFieldEnabled = !InsideBlock;
				SetIsVisible("MovementDataName", MovementParameterFieldEnabled);
				SetIsVisible("AxisVelocity", MovementParameterFieldEnabled);
				SetIsVisible("AxisAcceleration", MovementParameterFieldEnabled);
				SetIsVisible("OriType", MovementParameterFieldEnabled);
				// Collision detection support only outside spline block.
				SetIsVisible(nameof(CollisionDetectionFieldEnabled), InsideBlock);
				CollisionDetectionFieldEnabled = !InsideBlock;
				SetIsVisible(nameof(CollisionDetectionSetNumber), MovementParameterFieldEnabled);
				// FRAME support only outside spline block.
				SetIsVisible("ToolIndex", !InsideBlock);
				SetIsVisible("ToolName", !InsideBlock);
				SetIsVisible("BaseIndex", !InsideBlock);
				SetIsVisible("BaseName", !InsideBlock);
				SetIsVisible("IsExternalTcp", !InsideBlock);
				// Required?
				UpdateMovementDataRequired();
				UpdateFrameDataRequired();
				UpdateSyncListVisibility();
			}

			protected virtual void UpdateVelocityVisibility()
			{
				// Path velocity is shown or hidden with the velocity flag.
				SetIsVisible("PathVelocity", VelocityFieldEnabled);
			}

			protected abstract Landalia.TechnologyCore.CodeGenerators.ISplineElementCodeGenerator CreateKrlCodeGenerator();

			protected abstract void UpdateMovementDataVisibility();

			private void OnCollisionDetectionFieldEnabledChanged()
			{
				UpdateCollisionDetectionVisibility();
			}

			/// <summary>
			///   Called when any configuration value changed.
			/// </summary>
			private void OnConfigurationChanged(object sender, PropertyChangedEventArgs e)
			{
				ConfigurationChanged(e.PropertyName);
			}

			private void OnMovementParameterFieldEnabledChanged()
			{
				UpdateMovementDataVisibility();
				UpdateMovementDataRequired();
			}

			private void OnVelocityEnabledChanged(IParameterChangedContext context)
			{
				UpdateVelocityVisibility();
			}

			/// <summary>
			///   Used to configure this form by changing the parameter visilibities or values.
			/// </summary>
			public virtual void Configure()
			{
				// Reapplies motion-sync display and the path-velocity range from the current
				// configuration.
				ConfigureMotionSync();
				UpdateMaximumCartesianVelocity();
			}

			protected virtual void UpdateMaximumCartesianVelocity()
			{
				ICommandParameter pathVelocity = GetParameter("PathVelocity");
				// Limits path velocity to between 0.001 and the configured maximum Cartesian
				// velocity. Nothing happens when there is no PathVelocity parameter.
				pathVelocity?.SetRange(0.001d, Configuration.MaximumCartesianVelocity);
			}

			#endregion
		}

}
