/*
 * Mutable container for one run's options, filled by the caller and read live by
 * GeneratorEnvironment, which also writes ProjectName back after converting a deployed project.
 * All flags default to false and all strings to null unless they are set.
 */
namespace BelneVel.ProjectGenerator
{
	public class ProjectGeneratorArguments
	{
		#region Properties

		/// <summary>
		/// Used to build the default project and log file names, and copied into the environment's
		/// parameter store when it is not empty.
		/// </summary>
		public string Barcode
		{
			get;
			set;
		}

		public string CatalogPath
		{
			get;
			set;
		}

		public string ConfigName
		{
			get;
			set;
		}

		public string ConfigPath
		{
			get;
			set;
		}

		public string ControllerVersion
		{
			get;
			set;
		}

		public bool DeployProjectCommand
		{
			get;
			set;
		}

		public bool ExportFilesFromProjectCommand
		{
			get;
			set;
		}

		public bool ForceCatalogScan
		{
			get;
			set;
		}

		public bool ForceSave
		{
			get;
			set;
		}

		public bool GenerateProjectCommand
		{
			get;
			set;
		}

		/// <summary>
		/// When set, this takes precedence over every derived log location.
		/// </summary>
		public string LogPath
		{
			get;
			set;
		}

		public bool MissingMappingAsError
		{
			get;
			set;
		}

		public string Output
		{
			get;
			set;
		}

		/// <summary>
		/// When null, the project path is built from the settings output folder and the barcode.
		/// </summary>
		public string ProjectName
		{
			get;
			set;
		}

		public bool SuppressCodeGeneration
		{
			get;
			set;
		}

		public bool SuppressFileExport
		{
			get;
			set;
		}

		public bool SuppressSafetyConfig
		{
			get;
			set;
		}

		public bool SuppressVerify
		{
			get;
			set;
		}

		public string TargetIP
		{
			get;
			set;
		}

		public bool UseKssPath
		{
			get;
			set;
		}

		public string UserConfigName
		{
			get;
			set;
		}

		public bool Wait4Key
		{
			get;
			set;
		}

		#endregion

		#region Ctor

		public ProjectGeneratorArguments()
		{}

		/// <summary>
		/// Sets only these six values; every command and suppression flag is left false.
		/// </summary>
		public ProjectGeneratorArguments(string projectName, string barcode, string configPath, string catalogPath, string logPath, string controllerVersion)
		{
			ProjectName       = projectName;
			Barcode           = barcode;
			ConfigPath        = configPath;
			CatalogPath       = catalogPath;
			LogPath           = logPath;
			ControllerVersion = controllerVersion;
		}

		#endregion
	}
}
