namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Syritia.Components;
	using BelneVel.Common.Configuration;

	/// <summary>
	/// Configuration of a single view managed by the ViewManager.
	/// </summary>
	[XmlRoot("View")]
	public class ViewConfig : SyritiaComponentConfigurationListItem, IViewConfiguration, BelneVel.Common.Startup.IStartupCheckable
	{
		private string viewSystemName;
		private string viewTypeName;
		private string viewModelComponent;
		private string displayProvider;
		private string displayID;
		private bool openOnStartup;
		private string caption;
		private string connectionArgument;

		private DisplayMappingConfiguration[] mappings;
		private BelneVel.Common.ApplicationServices.Commands.CommandCall[] commandCalls;

		private ViewManagerImpl viewManager;
		private DisplaySource displaySource;

		private List<ViewConfig> childViews;
		private Dictionary<string, BelneVel.Common.ApplicationServices.Commands.CommandCall> commandCallMap;

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewConfig"/> class.
		/// </summary>
		public ViewConfig()
		{
			// Stays false until Validate completes, so an instance read from XML counts as
			// unchecked.
			this.IsValid = false;
		}

		/// <summary>
		/// Gets or sets the view system name.
		/// Language-independant system name of the view.
		/// </summary>
		[XmlAttribute("SystemName")]
		[Description("Language-independant system name of the view")]
		public string ViewSystemName
		{
			get
			{
				return this.viewSystemName;
			}

			set
			{
				this.viewSystemName = value;
			}
		}

		/// <summary>
		/// Gets or sets the view type name.
		/// </summary>
		[XmlAttribute("Type")]
		[Description("Type and assembly of the view")]
		public string ViewTypeName
		{
			get
			{
				return this.viewTypeName;
			}

			set
			{
				this.viewTypeName = value;
			}
		}

		/// <summary>
		/// Gets or sets the view model component name.
		/// </summary>
		[XmlAttribute("ViewModel")]
		[Description("Component SystemName of the ViewModel")]
		public string ViewModelComponent
		{
			get
			{
				return this.viewModelComponent;
			}

			set
			{
				this.viewModelComponent = value;
			}
		}

		/// <summary>
		/// Gets or sets the display provider.
		/// </summary>
		[XmlAttribute("DisplayProvider")]
		[Description("The view that provides the display")]
		public string DisplayProvider
		{
			get
			{
				return this.displayProvider;
			}

			set
			{
				this.displayProvider = value;
			}
		}

		/// <summary>
		/// Gets or sets the default display where the view is shown.
		/// </summary>
		[XmlAttribute("Display")]
		[Description("The display ID where the view is shown")]
		public string DisplayID
		{
			get
			{
				return this.displayID;
			}

			set
			{
				this.displayID = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the view is opened on startup or not.
		/// </summary>
		[XmlAttribute("OpenOnStartup")]
		[Description("If true, the view view is opened on startup")]
		public bool OpenOnStartup
		{
			get
			{
				return this.openOnStartup;
			}

			set
			{
				this.openOnStartup = value;
			}
		}

		/// <summary>
		/// Gets or sets the view caption.
		/// </summary>
		[XmlAttribute("Caption")]
		[Description("The caption to be shown")]
		public string Caption
		{
			get
			{
				return this.caption;
			}

			set
			{
				this.caption = value;
			}
		}

		/// <summary>
		/// Gets or sets the connection argument.
		/// </summary>
		[XmlAttribute("Argument")]
		[Description("The argument passed to view connection")]
		public string ConnectionArgument
		{
			get
			{
				return this.connectionArgument;
			}

			set
			{
				this.connectionArgument = value;
			}
		}

		/// <summary>
		/// Gets or sets the mappings.
		/// </summary>
		[XmlElement(ElementName = "MappedTo", Type = typeof(DisplayMappingConfiguration))]
		[Description("The display mappings for which this view is the source")]
		public DisplayMappingConfiguration[] Mappings
		{
			get
			{
				return this.mappings;
			}

			set
			{
				this.mappings = value;
			}
		}

		/// <summary>
		/// Gets or sets the set of named command calls owned by this view.
		/// </summary>
		[XmlElement(ElementName = "CommandCall", Type = typeof(BelneVel.Common.ApplicationServices.Commands.CommandCall))]
		[Description("The named command calls belonging to this view")]
		public BelneVel.Common.ApplicationServices.Commands.CommandCall[] CommandCalls
		{
			get
			{
				return this.commandCalls;
			}

			set
			{
				this.commandCalls = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this view provides a display.
		/// </summary>
		[XmlIgnore]
		public bool HasDisplayProvider
		{
			get
			{
				// True only for a non-null, non-empty DisplayProvider. An empty string counts as
				// unset.
				return !string.IsNullOrEmpty(this.DisplayProvider);
			}
		}

		/// <summary>
		/// Gets the DisplaySource provided by this view.
		/// </summary>
		[XmlIgnore]
		public DisplaySource DisplaySource
		{
			get
			{
				// Created on first read and cached, so later changes to DisplayID or
				// DisplayProvider are not reflected. Read it only once configuration is complete.
				if (this.displaySource == null)
				{
					this.displaySource = new DisplaySource(this.DisplayID, this.DisplayProvider);
				}

				return this.displaySource;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this view distributes child views to the display provided by a parent view.
		/// </summary>
		[XmlIgnore]
		public bool HasChildViews
		{
			get
			{
				// The child list is created by the first AddChildView, so ChildViews returns null
				// until then. Test HasChildViews first.
				return this.childViews != null && this.childViews.Count > 0;
			}
		}

		/// <summary>
		/// Gets the list of child views.
		/// </summary>
		[XmlIgnore]
		public IList<ViewConfig> ChildViews
		{
			get
			{
				return this.childViews;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the view has configured command calls.
		/// </summary>
		[XmlIgnore]
		public bool HasCommandCalls
		{
			get
			{
				// False for both a missing array and an empty one, so both mean there are no
				// command calls.
				return this.commandCalls != null && this.commandCalls.Length != 0;
			}
		}

		/// <summary>
		/// Gets a command call configured for this view.
		/// </summary>
		/// <param name="systemName">The name of the command call that is required.</param>
		/// <returns>Returns the command call it it is found; otherwise <see langword="null"/> is returned.</returns>
		public BelneVel.Common.ApplicationServices.Commands.CommandCall GetCommandCall(string systemName)
		{
			if (string.IsNullOrEmpty(systemName))
			{
				throw new System.ArgumentNullException("systemName");
			}

			// Attach builds the command call map, so a lookup before Attach is rejected here
			// rather than failing on a missing map.
			if (this.viewManager == null)
			{
				throw new System.InvalidOperationException(string.Format("GetCommandCall() called for unattached view configuration \"{0}\"!", this.viewSystemName));
			}

			// HasCommandCalls is checked first because the map exists only when calls were
			// configured. An unknown name returns null.
			if (this.HasCommandCalls && this.commandCallMap.ContainsKey(systemName))
			{
				return this.commandCallMap[systemName];
			}

			return null;
		}

		/// <summary>
		/// Adds a child view for distribution.
		/// </summary>
		/// <param name="childView">The child view to be added.</param>
		internal void AddChildView(ViewConfig childView)
		{
			if (this.childViews == null)
			{
				this.childViews = new List<ViewConfig>();
			}

			this.childViews.Add(childView);
		}

		/// <summary>
		/// Attaches the configuration to a component.
		/// </summary>
		/// <param name="viewManager">Component which owns this view.</param>
		internal void Attach(ViewManagerImpl viewManager)
		{
			this.viewManager = viewManager;

			if (this.HasCommandCalls)
			{
				// The capacity matches the configured count, since each call adds at most one
				// entry.
				this.commandCallMap = new Dictionary<string, BelneVel.Common.ApplicationServices.Commands.CommandCall>(this.commandCalls.Length);

				foreach (BelneVel.Common.ApplicationServices.Commands.CommandCall commandCall in this.commandCalls)
				{
					// Every call needs a non-empty name, because the name is the map key that
					// GetCommandCall looks up.
					if (string.IsNullOrEmpty(commandCall.SystemName))
					{
						ConfigurationHelpers.ThrowConfigurationError(this, "CommandCalls", "All command calls must be have a unique SystemName!");
					}

					// Names must be unique within this view. A repeated name is reported instead
					// of replacing the earlier call.
					if (this.commandCallMap.ContainsKey(commandCall.SystemName))
					{
						ConfigurationHelpers.ThrowConfigurationError(this, "CommandCalls", string.Format("Duplicate command call name \"{0}\"!", commandCall.SystemName));
					}

					try
					{
						commandCall.Attach(viewManager);
					}
					catch (System.Exception ex)
					{
						// The original failure is passed as the inner exception, together with the
						// name of the call that failed.
						ConfigurationHelpers.ThrowConfigurationError(this, "CommandCalls", string.Format("Could not attach CommandCall \"{0}\"!", commandCall.SystemName), ex);
					}

					// Added only after the call has been attached, so the map holds attached
					// calls.
					this.commandCallMap[commandCall.SystemName] = commandCall;
				}
			}
		}

		/// <summary>
		/// Runs a postconfiguration check on all referenced CommandCalls.
		/// </summary>
		public void Check()
		{
			try
			{
				// The first failing call ends the check, and the remaining calls are not checked.
				if (this.HasCommandCalls)
				{
					foreach (var commandCall in this.commandCalls)
					{
						commandCall.Check();
					}
				}
			}
			catch (System.Exception ex)
			{
				// Any failure is wrapped with the view name, so a startup error points to this
				// configuration entry.
				throw new BelneVel.Common.Startup.StartupCheckFailedException(string.Format("Error checking ViewConfig  \"{0}\"!", this.ViewSystemName), ex);
			}
		}

		/// <summary>
		/// Validates the configuration
		/// </summary>
		public override void Validate()
		{
			base.Validate();

			// Name, type, view model and display are required. Provider and caption are optional.
			// ConnectionArgument and OpenOnStartup are not checked here.
			ConfigurationHelpers.CheckStringProperty(this, "ViewSystemName");
			ConfigurationHelpers.CheckStringProperty(this, "ViewTypeName");
			ConfigurationHelpers.CheckStringProperty(this, "ViewModelComponent");
			ConfigurationHelpers.CheckStringProperty(this, "DisplayID");
			ConfigurationHelpers.CheckOptionalStringProperty(this, "DisplayProvider");
			ConfigurationHelpers.CheckOptionalStringProperty(this, "Caption");

			// The mapping entries and command call entries are validated as well.
			ConfigurationHelpers.ValidateChildConfigurationArray(this, "Mappings", true);
			ConfigurationHelpers.ValidateChildConfigurationArray(this, "CommandCalls", true);

			// Reached only after all checks above return.
			this.IsValid = true;
		}
	}
}
