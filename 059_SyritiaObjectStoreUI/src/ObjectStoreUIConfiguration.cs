namespace Syritia.ObjectStoreUI
{
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Syritia.Components;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// Represents all component specific configuration data.
	/// </summary>
	[XmlRoot("ObjectStoreUI")]
	public class ObjectStoreUIConfiguration : SyritiaComponentConfiguration
	{
		/// <summary>
		/// Reads the configuration of this component.
		/// </summary>
		/// <param name="configurationService">The configuration service object.</param>
		/// <returns>A configuration object.</returns>
		public static ObjectStoreUIConfiguration Read(ISyritiaConfigurationService configurationService)
		{
			// Read never returns null. A missing entry, or one of another type, yields a new
			// instance with the field defaults.
			if (configurationService == null)
			{
				throw new ArgumentNullException("configurationService");
			}
			ObjectStoreUIConfiguration uiconfiguration = configurationService.ReadConfiguration("Syritia.ObjectStoreUI") as ObjectStoreUIConfiguration;
			if (uiconfiguration == null)
			{
				uiconfiguration = new ObjectStoreUIConfiguration();
			}
			return uiconfiguration;
		}

		/// <summary>
		/// Writes the configuration of this component.
		/// </summary>
		/// <param name="configurationService">The configuration service object.</param>
		/// <param name="configuration">The configuration that shall be saved.</param>
		public static void Write(ISyritiaConfigurationService configurationService, ObjectStoreUIConfiguration configuration)
		{
			if (configurationService == null)
			{
				throw new ArgumentNullException("configurationService");
			}
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}
			// Uses the same key as Read, so a written configuration is found again.
			configurationService.WriteConfiguration("Syritia.ObjectStoreUI", configuration);
		}

		/// <summary>
		/// Parses the special folders string.
		/// </summary>
		/// <param name="possiblePathSting">The possible path sting.</param>
		/// <returns>The folders path.</returns>
		private static string ParseSpecialFolder(string possiblePathSting)
		{
			string subString = string.Empty;

			try
			{
				// The prefix test ignores case, but Enum.Parse below does not. The folder name
				// must match the enum member exactly, or the parse fails and the input comes back
				// unchanged.
				if (possiblePathSting.StartsWith("%Environment.SpecialFolder.", StringComparison.OrdinalIgnoreCase))
				{
					// Example: "%Environment.SpecialFolder.MyDocuments%\Solutions" splits into "",
					// "Environment.SpecialFolder.MyDocuments" and "\Solutions".
					string[] splittedString = possiblePathSting.Split('%');
					if (splittedString[1] != null)
					{
						if (splittedString[2] != null)
						{
							subString = splittedString[2];
						}

						// Substring(26) drops "Environment.SpecialFolder." and leaves the enum
						// name, e.g. "MyDocuments". The replace turns each doubled backslash into
						// one.
						possiblePathSting = (Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), splittedString[1].Substring(26))) + subString).Replace(@"\\", @"\");
					}
				}
			}
			catch (Exception exc)
			{
				// A null value, a missing closing '%' (no third part) or an unknown folder name
				// ends here, and the input is returned as it was.
				Tracing.TraceError(exc, "Parsing special folder failed.");
			}

			return possiblePathSting;
		}

		/// <summary>
		/// The default solution directory.
		/// </summary>
		private string defaultSolutionDir;

		/// <summary>
		/// The default catalog directory.
		/// </summary>
		private string defaultCatalogDir;

		/// <summary>
		/// Tells the path to the last opened solution.
		/// </summary>
		private string lastOpenedSolution;

		/// <summary>
		/// Matches its DefaultValue, so XmlSerializer leaves the attribute out while it is
		/// unchanged.
		/// </summary>
		SolutionStartup solutionStartup = SolutionStartup.NewSolution;

		/// <summary>
		/// The default solution type.
		/// </summary>
		private SolutionType solutionType = SolutionType.MES;

		/// <summary>
		/// Indicates whether the component shall handle the solution version conflict event by itself.
		/// </summary>
		private bool handleSolutionVersionConflictEvent = true;

		/// <summary>
		/// Indicates whether the component shall handle the missing catalog event by itself.
		/// </summary>
		private bool handleMissingCatalogEvent = true;

		/// <summary>
		/// The solution opening command, if the component shall handle the open command.
		/// </summary>
		private string openSolutionCommand = "File.Open";

		/// <summary>
		/// The new solution command, if the component shall handle the new command.
		/// </summary>
		private string newSolutionCommand = "File.New";

		/// <summary>
		/// The close solution command, if the component shall handle the close solution command.
		/// </summary>
		private string closeSolutionCommand = "File.Close";

		/// <summary>
		/// The save solution command, if the component shall handle the save solution command.
		/// </summary>
		private string saveSolutionCommand = "File.Save";

		/// <summary>
		/// The save solution as comamnd, if the component shall handle the save solution as command.
		/// </summary>
		private string saveSolutionAsCommand = "File.SaveAs";

		/// <summary>
		/// The configured catalog upgrades.
		/// </summary>
		private UpgradeConfiguration[] upgrades;

		/// <summary>
		/// Indicates whether the component shall update the title bar text when initializing the object store
		/// or after an active solution changes.
		/// </summary>
		private bool suppressTitleBarUpdate;

		/// <summary>
		/// This constructor is necessary for XML deserialization.
		/// </summary>
		public ObjectStoreUIConfiguration()
		{
		}

		/// <summary>
		/// The default solution directory.
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The default directory for solution creation")]
		[DefaultValue(null)]
		public string DefaultSolutionDirectory
		{
			get
			{
				return this.defaultSolutionDir;
			}
			set
			{
				// The placeholder is expanded on assignment, so the getter returns the real path,
				// and serializing writes that path instead of the placeholder.
				this.defaultSolutionDir = ParseSpecialFolder(value);
			}
		}

		/// <summary>
		/// The default catalog directory.
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The default directory for catalog access")]
		[DefaultValue(null)]
		public string DefaultCatalogDirectory
		{
			get
			{
				return this.defaultCatalogDir;
			}
			set
			{
				this.defaultCatalogDir = ParseSpecialFolder(value);
			}
		}

		/// <summary>
		/// Indicates to open the last solution.
		/// </summary>
		/// <remarks>When true, the component will at every initialization attemp to open the last solution.</remarks>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Indicates to open the last solution.")]
		[DefaultValue(false)]
		[Obsolete("Use SolutionStartup property.")]
		public bool OpenLastSolution
		{
			get
			{
				// Only OpenLastOpenedSolutionOrNewSolution reads as true. Setting false stores
				// NewSolution, which replaces Empty or OpenLastOpenedSolutionOrEmpty as well.
				return this.solutionStartup == SolutionStartup.OpenLastOpenedSolutionOrNewSolution;
			}
			set
			{
				this.solutionStartup = value ? SolutionStartup.OpenLastOpenedSolutionOrNewSolution : SolutionStartup.NewSolution;
			}
		}

		/// <summary>
		/// Tells what the component does with solutions at startup.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(SolutionStartup.NewSolution)]
		public SolutionStartup SolutionStartup
		{
			get
			{
				return solutionStartup;
			}
			set
			{
				solutionStartup = value;
			}
		}

		/// <summary>
		/// Tells the path to the last opened solution.
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The last opened solution.")]
		[DefaultValue(null)]
		public string LastOpenedSolution
		{
			get
			{
				return this.lastOpenedSolution;
			}
			set
			{
				this.lastOpenedSolution = value;
			}
		}

		/// <summary>
		///  Tells the solution type of a new solution.
		/// </summary>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The solution type of a new solution.")]
		[DefaultValue(SolutionType.MES)]
		public SolutionType SolutionType
		{
			get
			{
				return this.solutionType;
			}
			set
			{
				this.solutionType = value;
			}
		}

		/// <summary>
		/// Indicates whether the component shall handle the solution version conflict event by itself.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(true)]
		public bool HandleSolutionVersionConflictEvent
		{
			get
			{
				return this.handleSolutionVersionConflictEvent;
			}
			set
			{
				this.handleSolutionVersionConflictEvent = value;
			}
		}

		/// <summary>
		/// Indicates whether the component shall handle the missing catalog event by itself.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(true)]
		public bool HandleMissingCatalogEvent
		{
			get
			{
				return this.handleMissingCatalogEvent;
			}
			set
			{
				this.handleMissingCatalogEvent = value;
			}
		}

		/// <summary>
		/// The configured catalog upgrades.
		/// </summary>
		[XmlElement("Upgrade")]
		public UpgradeConfiguration[] Upgrades
		{
			get
			{
				return this.upgrades;
			}
			set
			{
				// Null when the XML has no Upgrade elements. Each array entry is serialized as its
				// own Upgrade element directly under the root.
				this.upgrades = value;
			}
		}

		/// <summary>
		/// The solution opening command, if the component shall handle the open command.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("File.Open")]
		public string OpenSolutionCommand
		{
			get
			{
				return this.openSolutionCommand;
			}
			set
			{
				// The command names default to the same strings as their DefaultValue attributes,
				// so unchanged commands are not written out.
				this.openSolutionCommand = value;
			}
		}

		/// <summary>
		/// The new solution command, if the component shall handle the new command.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("File.New")]
		public string NewSolutionCommand
		{
			get
			{
				return this.newSolutionCommand;
			}
			set
			{
				this.newSolutionCommand = value;
			}
		}

		/// <summary>
		/// The close solution command, if the component shall handle the close solution command.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("File.Close")]
		public string CloseSolutionCommand
		{
			get
			{
				return this.closeSolutionCommand;
			}
			set
			{
				this.closeSolutionCommand = value;
			}
		}

		/// <summary>
		/// The save solution command, if the component shall handle the save solution command.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("File.Save")]
		public string SaveSolutionCommand
		{
			get
			{
				return this.saveSolutionCommand;
			}
			set
			{
				this.saveSolutionCommand = value;
			}
		}

		/// <summary>
		/// The save solution as comamnd, if the component shall handle the save solution as command.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("File.SaveAs")]
		public string SaveSolutionAsCommand
		{
			get
			{
				return this.saveSolutionAsCommand;
			}
			set
			{
				this.saveSolutionAsCommand = value;
			}
		}

		/// <summary>
		/// Indicates whether the component shall update the title bar text when initializing the object store
		/// or after an active solution changes.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false)]
		public bool SuppressTitleBarUpdate
		{
			get
			{
				return this.suppressTitleBarUpdate;
			}
			set
			{
				this.suppressTitleBarUpdate = value;
			}
		}
	}
}
