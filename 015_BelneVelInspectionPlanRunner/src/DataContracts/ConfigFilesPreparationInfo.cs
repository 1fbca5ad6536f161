/*
 * Holds the folders and names used to prepare the runner's config files, and derives file names,
 * search patterns and full paths from them. The settable properties are the inputs. The computed
 * ones rebuild their strings on every read, so a later change to a name or folder shows up at
 * once.
 */
using System.IO;
using BelneVel.CoreUtil.ExtensionMethods;
namespace BelneVel.InspectionPlanRunner.DataContracts
{
	public class ConfigFilesPreparationInfo
	{
		public string ApplicationConfigFilesLocation
		{
			get;
			set;
		}

		public string ApplicationDataPath
		{
			get;
			set;
		}

		public string ApplicationStartupPath
		{
			get;
			set;
		}

		public string RunnerConfigFileName
		{
			get
			{
				return "{0}.exe.config".FormatInvariant(InspectionPlanRunnerName);
			}
		}

		public string UserConfigFileName
		{
			get
			{
				return "{0}.user.config".FormatInvariant(InspectionPlanRunnerName);
			}
		}

		public string InspectionPlanRunnerConfigFileNamePattern
		{
			get
			{
				return "{0}.exe.*.config".FormatInvariant(InspectionPlanRunnerName);
			}
		}

		/// <summary>
		/// Built from ProductName rather than the runner name. With ProductName "X" the pattern is
		/// "X.exe.*.config".
		/// </summary>
		public string InspectionFunctionsConfigFileNamePattern
		{
			get { return "{0}.exe.*.config".FormatInvariant(ProductName); }
		}

		public string InspectionPlanRunnerName
		{
			get;
			set;
		}
		
		public string ProductName
		{
			get; 
			set;
		}

		public string UserAppDataPath
		{
			get;
			set;
		}

		/// <summary>
		/// Path.Combine throws ArgumentNullException while ApplicationConfigFilesLocation is still
		/// null; UserConfigFileFullPath does the same for UserAppDataPath.
		/// </summary>
		public string InspectionPlanRunnerConfigFileFullPath
		{
			get
			{
				return Path.Combine(ApplicationConfigFilesLocation, RunnerConfigFileName);
			}
		}

		public string UserConfigFileFullPath
		{
			get
			{
				return Path.Combine(UserAppDataPath, UserConfigFileName);
			}
		}

		public string InspectionFunctionsFolder
		{
			get;
			set;
		}
	}
}
