using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore.InlineForms
{
	/// <summary>
	/// Base class for implementing the <see cref="ISplineBlockInlineForm"/> interface.
	/// </summary>
	public abstract class SplineBlockInlineFormBase : InlineFormBase, ISplineBlockInlineForm
	{
		/// <summary>
		/// Order matters: the elements are kept in insertion order, and enumeration, CopyTo and
		/// code generation see them in that order.
		/// </summary>
		private readonly List<ISplineBlockElement> elements = new List<ISplineBlockElement>();

		/// <summary>
		/// Set only while OnBlendingTypeChanged runs, so the IsBlendingEnabled callback it triggers
		/// does not write BlendingType back and re-enter.
		/// </summary>
		private bool blendingTypeChanged;

		private ICommandParameter blendingTypeParameter;

		private SplineBlockCodeGeneratorBase codeGenerator;
		/// <summary>
		/// Set by Add, Remove and Clear so the next GetKrlCodeGenerator call builds a new generator
		/// rather than reusing one built from the old element list.
		/// </summary>
		private bool rebuildRequired;

		/// <inheritdoc/>
		public event EventHandler<SplineBlockElementChangedEventArgs> ElementsChanged;

		/// <summary>
		/// Initializes a new <see cref="SplineBlockInlineFormBase"/>.
		/// </summary>
		/// <param name="technology"> The <see cref="ITechnology"/> object. </param>
		/// <param name="parameters"> The parameters. </param>
		/// <param name="configuration"> The technology object's configuration settings. </param>
		protected SplineBlockInlineFormBase(ITechnology technology, IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration)
			: base(technology, parameters)
		{
			Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
			// Unsubscribed in Dispose; a form that is never disposed stays reachable from the
			// configuration through this handler.
			Configuration.PropertyChanged += OnConfigurationChanged;

			// remove IGNORE flag, not supported by spline blocks
			if (ParameterDictionary.TryGetValue("OriType", out var oriType))
			{
				// Runs before any import, so a "#IGNORE" orientation read from code can no longer
				// match an allowed value.
				oriType.RemoveAllowedValue("#IGNORE");
			}

			// decorate blending-related parameters
			AdjustBlendingParameters();
			// Registered after AdjustBlendingParameters, so the initial UpdateBlendingType there
			// is not reached through this callback.
			RegisterParameterChangedCallback("IsBlendingEnabled", OnBlendingEnabledChanged);

			// handle the dependency between the tool/base name and index
			RegisterParameterChangedCallback("ToolIndex", OnToolIndexChanged);
			RegisterParameterChangedCallback("BaseIndex", OnBaseIndexChanged);
			// Applies the read-only state of the name parameters once for the starting indices,
			// because the callbacks only fire on later changes.
			UpdateToolName();
			UpdateBaseName();
		}

		/// <summary>
		/// Returns the list that contains all the added elements.
		/// </summary>
		protected List<ISplineBlockElement> Elements => this.elements;

		/// <inheritdoc/>
		public void Configure()
		{
			ConfigureMotionSync();
			UpdateMaximumCartesianVelocity();
		}

		/// <summary>
		/// Overridden in order to construct a string that includes the current settings of the base form.
		/// </summary>
		[PropertyChangedBy(new[] { "SplineBlockPointName", "IsBlendingEnabled", "PathVelocity", "MovementDataName", "ToolIndex", "BaseIndex", "ToolName", "BaseName", "IsGlobal", "SyncId", "SyncList" })]
		public override string DisplayText
		{
			get { return GetSplineDisplayName() + " " + GetSplinePointName() + GetBlending() + GetVelocity() + GetMoveDatName() + GetMotionSync() + GetTool() + GetBase(); }
		}

		/// <inheritdoc/>
		public IEnumerator<ISplineBlockElement> GetEnumerator()
		{
			return this.Elements.GetEnumerator();
		}

		/// <inheritdoc/>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Adds an item to the <see cref="ISplineBlockInlineForm"/>.
		/// </summary>
		/// <param name="item">The object to add to the current <see cref="ISplineBlockInlineForm"/>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="item"/> has a motion type not supported by this spline block.</exception>
		public void Add(ISplineBlockElement item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}

			if (!item.CanBeAdded(this))
			{
				// The argument name is passed as the message, so the exception text reads "item"
				// rather than describing the rejected motion type.
				throw new ArgumentException(nameof(item));
			}

			this.Elements.Add(item);
			this.rebuildRequired = true;
			// The back reference is set after the list insert, so a handler of ElementsChanged
			// already sees both the membership and the owner.
			item.SplineBlock = this;
			ElementsChanged?.Invoke(this, new SplineBlockElementChangedEventArgs(this, new[] { item }, null));
		}

		/// <summary>
		/// Removes all elements.
		/// </summary>
		public void Clear()
		{
			// Copied first so the back references can be cleared and the removed elements reported
			// after the list is already empty.
			var oldElements = this.Elements.ToArray();
			this.Elements.Clear();
			this.rebuildRequired = true;
			foreach (var element in oldElements)
			{
				element.SplineBlock = null;
			}
			ElementsChanged?.Invoke(this, new SplineBlockElementChangedEventArgs(this, null, oldElements));
		}

		/// <summary>
		/// Gets a value indicating whether a specified element is contained in the current spline block.
		/// </summary>
		/// <param name="item">The element to check.</param>
		/// <returns><see langword="true"/> if <paramref name="item"/> is in the spline block; otherwise <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is <see langword="null"/>.</exception>
		public bool Contains(ISplineBlockElement item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}

			return this.Elements.Contains(item);
		}

		/// <summary>
		/// Copies all elements to a <see cref="Array"/>.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="arrayIndex">The index at which this method start to copy the current elements.</param>
		public void CopyTo(ISplineBlockElement[] array, int arrayIndex)
		{
			this.Elements.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Removes the first occurence of a specified element from the current spline block.
		/// </summary>
		/// <param name="item">The item to remove from the current collection.</param>
		/// <returns><see langword="true"/> if item is successfully removed; otherwise, <see langword="false"/> .
		///		This method also returns false if item is not found in the original collection.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is <see langword="null"/>.</exception>
		public bool Remove(ISplineBlockElement item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}

			bool removed = this.Elements.Remove(item);
			// Nothing is raised and no rebuild is flagged when the item was not in the block.
			if (removed == true)
			{
				this.rebuildRequired = true;
				item.SplineBlock = null;
				ElementsChanged?.Invoke(this, new SplineBlockElementChangedEventArgs(this, null, new[] { item }));
			}

			return removed;
		}

		/// <summary>
		/// Gets the number of elements contained in the current spline block.
		/// </summary>
		public int Count => this.Elements.Count;

		/// <summary>
		/// Gets a value indicating whether the current spline block is read-only.
		/// </summary>
		public bool IsReadOnly => false;

		/// <summary>
		/// Gets the configuration settings of the technology object.
		/// </summary>
		public ITpBasisConfiguration Configuration { get; }

		/// <summary>
		/// Gets or sets a value indicating whether a blending should be calculated.
		/// </summary>
		public bool IsBlendingEnabled
		{
			// Falls back to false when the parameter has no value.
			get { return this.GetParameterValue("IsBlendingEnabled", p => false); }
			set { this.SetParameterValue("IsBlendingEnabled", value); }
		}

		/// <summary>
		/// Returns the approximation distance parameter
		/// </summary>
		protected ICommandParameter ApproximationDistanceParameter => this.ParameterDictionary["ApproximationDistance"];

		/// <summary>
		/// Called, when any value in the technology object's configuration settings changed.
		/// </summary>
		/// <param name="propertyName"> The name of the changed property. </param>
		protected virtual void ConfigurationChanged(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(ITpBasisConfiguration.MotionSyncAvailable):
					ConfigureMotionSync();
					break;

				case nameof(ITpBasisConfiguration.TeamMembers):
					// Update the team members of the current motion sync.
					UpdateTeamMembers();
					break;

				case nameof(ITpBasisConfiguration.MaximumCartesianVelocity):
					UpdateMaximumCartesianVelocity();
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Adjusts the value range of the path velocity parameter according to the maximum cartesian velocity that is configured in the
		/// technology object's configuration settings.
		/// </summary>
		protected virtual void UpdateMaximumCartesianVelocity()
		{
			var parameter = this.GetParameter("PathVelocity");
			// The lower bound 0.001 keeps a zero or negative path velocity out; the upper bound
			// follows the configuration and is reapplied whenever MaximumCartesianVelocity
			// changes.
			parameter?.SetRange(0.001, Configuration.MaximumCartesianVelocity);
		}

		/// <summary>
		/// Applies the technology object's configuration settings to a sync motion configuration option.
		/// </summary>
		protected void ConfigureMotionSync()
		{
			var displayConfiguration = this.GetParameter("MotionSync")
				?.GetGroupDisplayBehaviour();

			if (displayConfiguration != null)
			{
				// Only the group display is switched; an existing motion sync value is left as it
				// is when the group is hidden.
				displayConfiguration.DisplayMode = Configuration.MotionSyncAvailable
					? DisplayModes.Enabled
					: DisplayModes.Hidden;
			}
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Configuration.PropertyChanged -= OnConfigurationChanged;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Converts the current base to an readable form.
		/// </summary>
		/// <returns>The readable version of the base</returns>
		protected virtual string GetBase()
		{
			var baseName = this.ParameterDictionary.GetBaseName();
			// Example: index 2 with no name gives " Base[2]", with name "Table" gives " Base[2]:
			// Table"; GetTool omits the space after the colon.
			return string.IsNullOrWhiteSpace(baseName)
				? $" Base[{this.ParameterDictionary.GetBaseIndex()}]"
				: $" Base[{this.ParameterDictionary.GetBaseIndex()}]: {baseName}";
		}

		/// <summary>
		/// Converts the blending setting to an readable form.
		/// </summary>
		/// <returns>The readable version of the blending setting</returns>
		protected virtual string GetBlending()
		{
			return ParameterDictionary.IsBlendingEnabled()
				? " CONT"
				: string.Empty;
		}

		/// <inheritdoc/>
		protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
		{
			// The flag is cleared before building, so if BuildCodeGenerator throws the old
			// generator is kept and no rebuild is retried.
			if (this.codeGenerator == null || rebuildRequired)
			{
				rebuildRequired = false;
				this.codeGenerator = this.BuildCodeGenerator();
			}

			return this.codeGenerator;
		}

		/// <summary>
		/// Returns a new <see cref="SplineBlockCodeGeneratorBase"/> that will be used to generate the KRL code of the block.
		/// </summary>
		/// <remarks>
		/// This method is accessed lazily.
		/// </remarks>
		protected abstract SplineBlockCodeGeneratorBase BuildCodeGenerator();

		/// <summary>
		/// Returns the display name of the spline block, to be shown in the UI.
		/// </summary>
		/// <returns>A string with the display name</returns>
		protected abstract string GetSplineDisplayName();


		/// <inheritdoc/>
		protected override IKrlLanguageImporter GetKrlParameterImporter()
		{
			return new SplineBlockParameterImporter(this);
		}

		/// <summary>
		/// Returns a string that contains the motion sync information in a readable form.
		/// </summary>
		/// <remarks>
		/// The basic return value is an empty string. The string only contains content,
		/// if the specified motion sync parameter exists and contains motion sync data.
		/// </remarks>
		protected virtual string GetMotionSync()
		{
			var parameter = this.GetParameter("MotionSync");
			if (parameter != null)
			{
				var sync = parameter.GetValue<MotionSync>();
				return sync == null
					? string.Empty
					: $@" Sync={sync.SyncId} -> {sync.ToMotionSyncFold()}";
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns a string containing the motion data name.
		/// </summary>
		protected virtual string GetMoveDatName()
		{
			return " " + this.ParameterDictionary.GetMovementDataName();
		}

		/// <summary>
		/// Converts the current  tool to an readable form.
		/// </summary>
		/// <returns>The readable version of the tool</returns>
		protected virtual string GetTool()
		{
			var toolName = this.ParameterDictionary.GetToolName();
			return string.IsNullOrWhiteSpace(toolName)
				? $" Tool[{this.ParameterDictionary.GetToolIndex()}]"
				: $" Tool[{this.ParameterDictionary.GetToolIndex()}]:{toolName}";
		}

		/// <summary>
		/// Retrieves the velocity settings.
		/// </summary>
		/// <returns>The readable version of the velocity settings</returns>
		protected virtual string GetVelocity()
		{
			var parameter = this.ParameterDictionary["PathVelocity"];

			// Example: a velocity of 0.5 and unit "m/s" yields " Vel=0.5 m/s", using two as the
			// fallback when no value is stored.
			return " Vel=" + this.ParameterDictionary.GetPathVelocityAsString(() => 2) + " " + parameter.GetUnit();
		}

		/// <summary>
		/// Called, when the value of the "isBlendingEnabled" variable changed.
		/// </summary>
		/// <param name="context"> The context that defines the changed variable. </param>
		protected virtual void OnBlendingEnabledChanged(IParameterChangedContext context)
		{
			var isBlendingEnabled = context.Parameter.GetValue<bool>();
			ApproximationDistanceParameter.SetIsVisible(isBlendingEnabled);
			// Keeps the visible BlendingType choice in step when IsBlendingEnabled is changed
			// directly, for example by an import.
			UpdateBlendingType();
		}

		private void AdjustBlendingParameters()
		{
			// The boolean is hidden and edited through the non-persistent BlendingType choice,
			// which is never saved and is derived from it.
			ParameterDictionary[nameof(IsBlendingEnabled)].SetIsVisible(false);

			// create "blendingType" parameter
			this.blendingTypeParameter = ParameterBuilder
				.CreateNew()
				.CreateStringParameter("BlendingType")
				.WithDisplayName(Resources.IsBlendingEnabledDisplayName)
				.WithAllowedValue("Off", Resources.BlendingTypeOffDisplayName)
				.WithAllowedValue("Cont", Resources.BlendingTypeContDisplayName)
				.WithGroup(Resources.MotionDataGroupName)
				.IsPersistent(false)
				.Parameter;

			RegisterParameterChangedCallback(this.blendingTypeParameter.Name, OnBlendingTypeChanged);
			AddParameter(this.blendingTypeParameter);
			// Seeds BlendingType from the current IsBlendingEnabled value, since a non-persistent
			// parameter has no stored value.
			UpdateBlendingType();
		}

		private string GetSplinePointName()
		{
			return ParameterDictionary.GetSplineBlockPointName();
		}

		private void OnBaseIndexChanged(IParameterChangedContext context)
		{
			UpdateBaseName();
		}

		private void OnBlendingTypeChanged(IParameterChangedContext context)
		{
			try
			{
				this.blendingTypeChanged = true;

				var type = context.Parameter.GetValue<string>();
				if (type == "Off")
				{
					IsBlendingEnabled = false;
				}
				else if (type == "Cont")
				{
					IsBlendingEnabled = true;
				}
				else
				{
					// Any value other than "Off" or "Cont" throws; the finally block still clears
					// the guard flag.
					throw new InvalidOperationException($"The value {type} is not allowed as ");
				}
			}
			finally
			{
				this.blendingTypeChanged = false;
			}
		}

		private void OnConfigurationChanged(object sender, PropertyChangedEventArgs e)
		{
			ConfigurationChanged(e.PropertyName);
		}

		private void OnToolIndexChanged(IParameterChangedContext context)
		{
			UpdateToolName();
		}

		private void UpdateBaseName()
		{
			var baseIndexParameter = this.ParameterDictionary["BaseIndex"];

			// Index 0 makes the name read-only; a missing value counts as 0.
			var isReadOnly = baseIndexParameter.GetValue(() => 0) == 0;
			this.ParameterDictionary["BaseName"].SetIsReadonly(isReadOnly);
		}

		private void UpdateBlendingType()
		{
			if (this.blendingTypeChanged)
			{
				// Values are updated in OnBlendingTypeChanged, no need for action here
				return;
			}

			if (ParameterDictionary.IsBlendingEnabled())
			{
				this.blendingTypeParameter.Value = "Cont";
			}
			else
			{
				this.blendingTypeParameter.Value = "Off";
			}
		}

		private void UpdateTeamMembers()
		{
			MotionSync.UpdateTeamMembers(
				this.GetParameter("MotionSync.SyncList"),
				Configuration);
		}

		private void UpdateToolName()
		{
			var toolIndexParameter = this.ParameterDictionary["ToolIndex"];

			// Index 0 makes the name read-only; a missing value counts as 0.
			var isReadOnly = toolIndexParameter.GetValue(() => 0) == 0;
			this.ParameterDictionary["ToolName"].SetIsReadonly(isReadOnly);
		}
	}
}
