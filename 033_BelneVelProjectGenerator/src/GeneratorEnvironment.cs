/*
 * Presents one generator run's options by combining a parsed argument set with a deserialized
 * settings contract, with arguments generally taking priority over settings.
 * SetParameter(SettingsContract, ProjectGeneratorArguments) has to run before any member that
 * reads arguments, because those members dereference it without a null check. Settings-backed
 * members return null, an empty string or an empty list while settings is null. A small string
 * key/value store holds run parameters such as Barcode and FirmwareVersion. EnsureProjectFile can
 * rewrite arguments.ProjectName, and ProjectPath and LogPath read it again on every access.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Version = BelneVel.Contracts.Version;

namespace BelneVel.ProjectGenerator
{
	public class GeneratorEnvironment : SyritiaComponent, IGeneratorEnvironment
	{
		private const string DeployedProjectExtension = ".asz";
		private const string ProjectExtension = ".wvs";

		/// <summary>
		/// String parameter store shared by SetParameter, GetParameter and the FirmwareVersion
		/// property; keys are compared with the default, case-sensitive string comparer.
		/// </summary>
		private readonly IDictionary<string, string> parameters = new Dictionary<string, string>();
		/// <summary>
		/// Fallback display names used by GetUserFriendlyName when the application config has no
		/// entry for an id.
		/// </summary>
		private static readonly Dictionary<string, string> FriendlyMappingNames = new Dictionary<string, string>
		                                                                          {
			                                                                          { "CO_C5M_CO", "KRC5micro" },
			                                                                          { "CO_C5M", "KRC5micro" },
			                                                                          { "CO_C5_CO", "KRC5" }
		                                                                          };

		/// <summary>
		/// Lazily built path lists. Each stays null until its property is first read while settings
		/// is set, and is then reused for the rest of the instance's life.
		/// </summary>
		private List<string> allAtdCsvPathPaths;
		private List<string> allBsiCabinetCsvPaths;
		private List<string> allBsiCsvPaths;
		private List<string> allBsiKRobPaths;
		private ProjectGeneratorArguments arguments;
		private SettingsContract settings;

		#region IGeneratorEnvironment Members

		/// <summary>
		/// Derived on every read from the stored FirmwareVersion parameter, through
		/// UseCatalogelement.
		/// </summary>
		public bool AddRobotAsCatalogelement
		{
			get
			{
				return UseCatalogelement();
			}
		}

		/// <summary>
		/// Built once on first read and then cached: BsiCsvPath comes first when set (an ini file sets
		/// only the additional paths), followed by any additional paths. A later change to settings
		/// is not picked up.
		/// </summary>
		public IList<string> BsiCsvPaths
		{
			get
			{
				if (settings == null)
				{
					return null;
				}
				if (allBsiCsvPaths == null)
				{
					allBsiCsvPaths = new List<string>();
					if (settings.BsiCsvPath != null)
					{
						allBsiCsvPaths.Add(settings.BsiCsvPath);
					}
					if (settings.AdditionalBsiCsvPaths != null)
					{
						allBsiCsvPaths.AddRange(settings.AdditionalBsiCsvPaths);
					}
				}
				return allBsiCsvPaths;
			}
		}

		/// <summary>
		/// Same caching and ordering as BsiCsvPaths: the main cabinet path first, then the
		/// additional ones.
		/// </summary>
		public IList<string> BsiCabinetCsvPaths
		{
			get
			{
				if (settings == null)
				{
					return null;
				}
				if (allBsiCabinetCsvPaths == null)
				{
					allBsiCabinetCsvPaths = new List<string>();
					if (settings.BsiCabinetCsvPath != null)
					{
						allBsiCabinetCsvPaths.Add(settings.BsiCabinetCsvPath);
					}
					if (settings.AdditionalBsiCabinetCsvPaths != null)
					{
						allBsiCabinetCsvPaths.AddRange(settings.AdditionalBsiCabinetCsvPaths);
					}
				}
				return allBsiCabinetCsvPaths;
			}
		}

		/// <summary>
		/// Same caching and ordering as BsiCsvPaths, built from the KRob path and its additional
		/// list.
		/// </summary>
		public IList<string> BsiKRobCsvPaths
		{
			get
			{
				if (settings != null)
				{
					if (allBsiKRobPaths == null)
					{
						allBsiKRobPaths = new List<string>();
						if (settings.BsiKRobCsvPath != null)
						{
							allBsiKRobPaths.Add(settings.BsiKRobCsvPath);
						}
						if (settings.AdditionalBsiKRobCsvPaths != null)
						{
							allBsiKRobPaths.AddRange(settings.AdditionalBsiKRobCsvPaths);
						}
					}
					return allBsiKRobPaths;
				}

				return null;
			}
		}

		public string CatalogPath
		{
			get
			{
				// A catalog path given in the arguments wins. The settings value is used only when
				// the argument is null and settings exist; otherwise the (null) argument value is
				// returned.
				if (arguments.CatalogPath != null || settings == null)
				{
					return arguments.CatalogPath;
				}
				return settings.CatalogPath;
			}
		}

		public IList<string> AlternativeCatalogPaths
		{
			get
			{
				// Without settings a new empty list is returned on every call; with settings the
				// contract's own list is returned, which may be null.
				return settings == null
					       ? new List<string>()
					       : settings.AlternativeCatalogPaths;
			}
		}

		public string ControllerVersion
		{
			get
			{
				return arguments.ControllerVersion;
			}
		}

		public bool DeployProjectCommand
		{
			get
			{
				return arguments.DeployProjectCommand;
			}
		}

		public bool ExportFilesFromProjectCommand
		{
			get
			{
				return arguments.ExportFilesFromProjectCommand;
			}
		}

		[CanBeNull]
		public Version FirmwareVersion
		{
			get
			{
				// The version is stored as a string and parsed again on each read, so a missing
				// parameter yields null rather than a default version.
				var value = GetParameter("FirmwareVersion");
				return value != null
					       ? new Version(value)
					       : null;
			}
			set
			{
				// Assigning null is ignored, so any earlier version stays in place.
				if (value != null)
				{
					SetParameter("FirmwareVersion", value.ToString());
				}
			}
		}

		public bool ForceCatalogScan
		{
			get
			{
				return arguments.ForceCatalogScan;
			}
		}

		public bool ForceSave
		{
			get
			{
				return arguments.ForceSave;
			}
		}

		public bool GenerateProjectCommand
		{
			get
			{
				return arguments.GenerateProjectCommand;
			}
		}

		public string KRCSetup
		{
			get
			{
				return settings == null
					       ? string.Empty
					       : settings.KRCSetup;
			}
		}

		public string KSSRoot
		{
			get
			{
				return settings == null
					       ? string.Empty
					       : settings.KSSRoot;
			}
		}

		public string ExtFilePath
		{
			get
			{
				return settings == null
					       ? string.Empty
					       : settings.ExtFilePath;
			}
		}

		public bool UseKssPath
		{
			get
			{
				return arguments.UseKssPath;
			}
		}

		public string LogPath
		{
			get
			{
				// Priority order: an explicit log path argument; then settings.LogPath combined
				// with "<Barcode>.log"; then the project name with its extension swapped to .log;
				// otherwise an empty string. For example, LogPath "logs" and Barcode "A1" give
				// "logs/A1.log" (using the platform separator), while ProjectName "out/p.wvs" with
				// no barcode gives "out/p.log".
				if (arguments.LogPath != null)
				{
					return arguments.LogPath;
				}
				// Without settings, the settings log folder is skipped.
				if (settings != null && !string.IsNullOrEmpty(settings.LogPath) && !string.IsNullOrEmpty(arguments.Barcode))
				{
					return Path.Combine(settings.LogPath, arguments.Barcode + ".log");
				}
				if (!string.IsNullOrEmpty(arguments.ProjectName))
				{
					return Path.ChangeExtension(arguments.ProjectName, ".log");
				}
				return string.Empty;
			}
		}

		public string MadaPath
		{
			get
			{
				return settings == null
					       ? string.Empty
					       : settings.MadaPath;
			}
		}

		public string MappingPath
		{
			get
			{
				return settings == null
					       ? string.Empty
					       : settings.MappingPath;
			}
		}

		public string IoConnectionsPath
		{
			get
			{
				return settings == null
					       ? string.Empty
					       : settings.IoConnectionsPath;
			}
		}

		public bool MissingMappingAsError
		{
			get
			{
				return arguments.MissingMappingAsError;
			}
		}

		public string ProjectPath
		{
			get
			{
				// An explicit project name wins; otherwise the path is built as WoVOutPath plus
				// "<Barcode>.wvs". After EnsureProjectFile has run, this returns the converted
				// .wvs path.
				return arguments.ProjectName ?? Path.Combine(settings.WoVOutPath, arguments.Barcode + ProjectExtension);
			}
		}

		public string OutputPath
		{
			get
			{
				return arguments.Output;
			}
		}

		public string RootPath
		{
			get
			{
				// Relative config paths are resolved against the process's current directory at
				// the time of each read.
				return arguments.ConfigPath == null
					       ? string.Empty
					       : Path.GetFullPath(arguments.ConfigPath);
			}
		}

		public bool SuppressCodeGeneration
		{
			get
			{
				return arguments.SuppressCodeGeneration;
			}
		}

		public bool SuppressFileExport
		{
			get
			{
				return arguments.SuppressFileExport;
			}
		}

		public bool SuppressSafetyConfig
		{
			get
			{
				return arguments.SuppressSafetyConfig;
			}
		}

		public bool SuppressVerify
		{
			get
			{
				return arguments.SuppressVerify;
			}
		}

		public string TargetIP
		{
			get
			{
				return arguments.TargetIP;
			}
		}

		public void SetParameter(string key, string value)
		{
			// Overwrites an existing key. Because the key is checked first, AddParameter's
			// duplicate check is not hit from this path.
			if (parameters.ContainsKey(key))
			{
				parameters[key] = value;
			}
			else
			{
				AddParameter(key, value);
			}
		}

		/// <summary>
		/// Acts only when ProjectPath ends in .asz, compared case-insensitively; any other
		/// extension returns immediately with nothing changed.
		/// </summary>
		public void EnsureProjectFile(IObjectStoreManager objectStoreManager)
		{
			if (!DeployedProjectExtension.Equals(Path.GetExtension(ProjectPath), StringComparison.InvariantCultureIgnoreCase))
			{
				return;
			}

			// The target keeps the same folder and base name but uses .wvs, for example "x/p.asz"
			// becomes "x/p.wvs". Any existing file at that path is deleted first.
			var newProjectName = Path.ChangeExtension(ProjectPath, ProjectExtension);
			FileExtended.DeleteIfExisting(newProjectName);

			// A new object store, set to the .wvs project extension, opens the deployed project
			// and then closes it again.
			var objectStore = objectStoreManager.Create();
			objectStore.Configuration.ProjectExtension = ProjectExtension;
			objectStore.Solution.Open(ProjectPath);
			objectStore.Solution.Close();

			// Redirecting ProjectName makes ProjectPath and LogPath use the .wvs path from now on.
			// A second call therefore returns early.
			arguments.ProjectName = newProjectName;
		}

		public string GetParameter(string name)
		{
			string res = null;
			// A missing name yields null, because TryGetValue leaves res at default.
			if (parameters != null)
			{
				parameters.TryGetValue(name, out res);
			}

			return res;
		}

		/// <summary>
		/// Same caching and ordering as BsiCsvPaths, built from the ATD path and its additional
		/// list.
		/// </summary>
		public IList<string> AtdCsvPaths
		{
			get
			{
				if (settings != null)
				{
					if (allAtdCsvPathPaths == null)
					{
						allAtdCsvPathPaths = new List<string>();
						if (settings.AtdCsvPath != null)
						{
							allAtdCsvPathPaths.Add(settings.AtdCsvPath);
						}
						if (settings.AdditionalAtdCsvPaths != null)
						{
							allAtdCsvPathPaths.AddRange(settings.AdditionalAtdCsvPaths);
						}
					}
					return allAtdCsvPathPaths;
				}

				return null;
			}
		}

		#endregion

		/// <summary>
		/// Lookup order: an appSettings entry named by the id, then the built-in map, then the id
		/// itself. For example, "CO_C5M" with no config entry gives "KRC5micro", and an unknown
		/// "XYZ" is returned unchanged.
		/// </summary>
		public static string GetUserFriendlyName(string id)
		{
			if (ConfigurationManager.AppSettings[id] != null)
			{
				return ConfigurationManager.AppSettings[id];
			}
			return FriendlyMappingNames.ContainsKey(id)
				       ? FriendlyMappingNames[id]
				       : id;
		}

		ISyritiaComponentFramework IGeneratorEnvironment.ComponentFramework
		{
			get
			{
				return base.ComponentFramework;
			}
		}

		#region Conversion

		/// <summary>
		/// Stores the settings and arguments by reference, so later changes made by the caller are
		/// seen. A non-empty barcode is written straight into the parameter store, replacing any
		/// earlier Barcode value without raising an error. Returns this instance so the call can be
		/// chained.
		/// </summary>
		public IGeneratorEnvironment SetParameter(SettingsContract settingsContract, ProjectGeneratorArguments projectGeneratorArguments)
		{
			settings = settingsContract;
			arguments = projectGeneratorArguments;

			if (!string.IsNullOrEmpty(projectGeneratorArguments.Barcode))
			{
				parameters["Barcode"] = projectGeneratorArguments.Barcode;
			}

			return this;
		}

		#endregion

		#region Implementation

		internal bool UseCatalogelement()
		{
			// True only when a firmware version is set and is 8.3 or higher. For example, 8.3 and
			// 9.0 give true, 8.2 gives false, and no version gives false.
			return FirmwareVersion != null
				       ? FirmwareVersion.ToSystemVersion() >= new System.Version(8, 3)
				       : false;
		}

		private void AddParameter(string key, string value)
		{
			// A duplicate key raises a localized ProjectVerifyException carrying the key name as
			// its message argument.
			if (parameters.ContainsKey(key))
			{
				throw MessageHelper.CreateException(ExceptionSource.ProjectGenerator, ProjectVerifyErrorCode.ParameterAllreadyExits, key);
			}

			parameters.Add(key, value);
		}

		#endregion
	}
}
