using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectGenerator.Mappings;
using BelneVel.ProjectGenerator.Parser;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.ProjectGenerator.Implementation
{
	/// <summary>
	/// Provides helper methods for external files.
	/// </summary>
	class ExternalFileHelper : LightWeightService, IExternalFileHelper
	{
		/// <summary>
		/// The specific implementation for NucPlus7 / KSS.09.
		/// </summary>
		private readonly ExternalFileV82 externalFileV82;

		/// <summary>
		/// <see cref="IGeneratorEnvironment"/>.
		/// </summary>
		private IGeneratorEnvironment environment;

		/// <summary>
		/// <see cref="IFileProvider"/>.
		/// </summary>
		private IFileProvider fileProvider;

		/// <summary>
		/// <see cref="IParserProvider"/>.
		/// </summary>
		private IParserProvider parserProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalFileHelper"/> class.
		/// </summary>
		/// <param name="serviceProvider">
		///     The service provider.
		/// </param>
		public ExternalFileHelper(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			// The created object keeps a reference back to this helper to reach its Environment
			// and FileProvider.
			externalFileV82 = new ExternalFileV82(this);
		}

		/// <summary>
		/// Gets the <see cref="IGeneratorEnvironment"/> object of current project.
		/// </summary>
		internal IGeneratorEnvironment Environment
		{
			get
			{
				// Services are resolved lazily on first use and cached for the helper's lifetime.
				return environment ?? (environment = ServiceProvider.GetService<IGeneratorEnvironment>());
			}
		}

		/// <summary>
		/// Gets the <see cref="IFileProvider"/> object of current project.
		/// </summary>
		internal IFileProvider FileProvider
		{
			get
			{
				return fileProvider ?? (fileProvider = ServiceProvider.GetService<IFileProvider>());
			}
		}

		/// <summary>
		/// Gets the parser provider.
		/// </summary>
		private IParserProvider ParserProvider
		{
			get
			{
				return parserProvider ?? (parserProvider = ServiceProvider.GetService<IParserProvider>());
			}
		}

		/// <summary>
		/// Searches further files.
		/// </summary>
		/// <param name="cabinetMapping">
		/// The cabinet Mapping. 
		/// </param>
		/// <param name="fullKRCSetupPath">
		///     The full Path to the KRC setup directory.
		/// </param>
		/// <returns>
		///     A list of source paths and destination paths.
		/// </returns>
		public IDictionary<string, string> FindFurtherFiles(ElementMapping cabinetMapping, out string fullKRCSetupPath)
		{
			string fullKssPath = GetFullKssPath(cabinetMapping);

			fullKRCSetupPath = Path.Combine(fullKssPath, Environment.KRCSetup);
			string fullFurtherFilesPath = Path.Combine(fullKRCSetupPath, @"KRC\Roboter");

			var sourceFilenames = new List<string>();

			sourceFilenames.AddRange(FileProvider.GetAllFilePaths(Path.Combine(fullFurtherFilesPath, "KRC"), true));
			sourceFilenames.AddRange(FileProvider.GetAllFilePaths(Path.Combine(fullFurtherFilesPath, @"Config\User"), true));
			sourceFilenames.AddRange(FileProvider.GetAllFilePaths(Path.Combine(fullFurtherFilesPath, @"Config\System\Common\Motor"), true));
			sourceFilenames.AddRange(FileProvider.GetAllFilePaths(Path.Combine(fullFurtherFilesPath, @"Config\System\Common\Mada"), true));

			// ToDictionary throws on a duplicate key, so two source files that map to the same
			// controller path stop the whole search instead of one silently winning.
			return FilterFileNames(sourceFilenames).ToDictionary(sourceFile => GetDestinationFileName(sourceFile, fullFurtherFilesPath), sourceFile => sourceFile);
		}

		/// <summary>
		/// Searches for Mada files.
		/// </summary>
		/// <param name="robotMapping">
		///     The robot mapping.
		/// </param>
		/// <param name="cabinetMapping">
		///     The KRC mapping.
		///     
		/// </param>
		/// <param name="trafoMapping">
		/// The trafo mapping.
		/// </param>
		/// <param name="specificMadaPath">
		///     The specific Path to the Mada files.
		/// </param>
		/// <returns>
		///     A list of source paths and destination paths.
		/// </returns>
		public IDictionary<string, string> FindMadaFiles(ElementMapping robotMapping, ElementMapping cabinetMapping, ElementMapping trafoMapping, out string specificMadaPath)
		{
			string fullMadaPath = Path.Combine(GetFullKssPath(cabinetMapping), Environment.MadaPath);
			string cabinetTrafoType = GetCabinetTrafoType(trafoMapping);
			string commonMadaPath = Path.Combine(fullMadaPath, cabinetTrafoType + @"\COMMON_FILES");
			// Keyed by destination path, valued by source path; common files form the base that
			// the specific files override.
			var externalFileCollection = FilterFileNames(FileProvider.GetAllFilePaths(commonMadaPath, true).ToList())
				.ToDictionary(cmf => GetDestinationFileName(cmf, commonMadaPath));

			string robotPath = GetRobotPath(cabinetTrafoType, robotMapping);
			specificMadaPath = Path.Combine(fullMadaPath, robotPath);

			var specificFiles = FileProvider.GetAllFilePaths(specificMadaPath, true).ToList();

			foreach (string filename in FilterFileNames(specificFiles))
			{
				// Assigning by index lets a robot-specific file replace the common file with the
				// same destination; both the common files and the specific ones pass
				// FilterFileNames first.
				externalFileCollection[GetDestinationFileName(filename, specificMadaPath)] = filename;
			}
			return externalFileCollection;
		}

		/// <summary>
		/// Searches for the Wagon driver.
		/// </summary>
		/// <param name="mappings">
		///     All kernel mappings.
		///     
		/// </param>
		/// <param name="wagonDriverPath">
		/// Gets the <see cref="string"/>, wagon driver path.
		/// </param>
		/// <returns>
		///     A list of source paths and destination paths.
		/// </returns>
		public IDictionary<string, string> FindWagonDriver(IList<Mapping> mappings, out string wagonDriverPath)
		{
			return externalFileV82.FindWaggonDriver(mappings, out wagonDriverPath);
		}

		/// <summary>
		/// Gets the FDT Version of the KSS. The version is usually something like 8.1.5.
		/// </summary>
		/// <param name="kssMapping">
		/// The mapping to the KSS. 
		/// </param>
		/// <returns>
		/// The <see cref="BelneVel.Contracts.Version"/>. 
		/// </returns>
		public BelneVel.Contracts.Version GetKSSVersion(ElementMapping kssMapping)
		{
			var versionParser = ParserProvider.GetParser("VersionINI");
			string versionIniFilePath = Path.Combine(GetFullKssPath(kssMapping), "Version.Ini");
			
			string returnString;
			// ExtendedParse also reports a string through its out parameter, which is not used
			// here.
			var retVal = BelneVel.Contracts.Version.ExtendedParse(versionParser.Parse<VersionIniParameter>(versionIniFilePath).Version, out returnString);
			return retVal;
		}

		/// <summary>
		/// Filter the source filenames using following rules:
		/// Exclude file names containing "\_", "SafetyConfigData.xml" or "SCtlPara.sg".
		/// </summary>
		/// <param name="sourceFilenames">
		///     The source file names.
		/// </param>
		/// <returns>
		///     The filtered file names.
		/// </returns>
		internal static IList<string> FilterFileNames(IList<string> sourceFilenames)
		{
			// Substring matches on the full path, so "\_" excludes every file inside any folder
			// whose name starts with an underscore.
			return sourceFilenames.Where(
					filename =>
					!filename.Contains(@"\_")
					&& !filename.Contains("SafetyConfigData.xml")
					&& !filename.Contains("SCtlPara.sg")).ToList();
		}

		/// <summary>
		/// Gets the destination file name.
		/// </summary>
		/// <param name="externalFileName">
		///     Name of the external file.
		/// </param>
		/// <param name="rootPath">
		///     The root path.
		/// </param>
		/// <returns>
		///     The <see cref="string" /> destination file name.
		/// </returns>
		internal static string GetDestinationFileName(string externalFileName, string rootPath)
		{
			if (string.IsNullOrEmpty(externalFileName))
			{
				throw MessageHelper.CreateException(ExceptionSource.CoreUtilMessageHelper, ProjectGeneratorErrorCode.ExternalFilesFileNameIsNullOrEmpty);
			}

			//the source file name must have one chars at least from the source.
			if (externalFileName.Length <= rootPath.Length)
			{
				throw new ArgumentException("rootPath is not root of externalFileName", "externalFileName");
			}

			if (!rootPath.EndsWith("\\"))
			{
				rootPath = rootPath + "\\";
			}

			// The prefix comparison ignores case, so the root may differ in case from the paths
			// the file provider returns.
			if (!externalFileName.StartsWith(rootPath, StringComparison.InvariantCultureIgnoreCase))
			{
				throw new ArgumentException("rootPath is not root of externalFileName", "externalFileName");
			}

			// Example: root "C:\Mada\KRC4\COMMON_FILES", file
			// "C:\Mada\KRC4\COMMON_FILES\R1\Mada\x.dat" gives "R1\Mada\x.dat", then device "R1"
			// gives "KRC:\R1\Mada\Mada\x.dat".
			string filename = externalFileName.Substring(rootPath.Length);
			int endPos = filename.IndexOf('\\');

			// The first segment below the root names the device, so a file lying directly in the
			// root has no device and is rejected.
			if (endPos == -1)
			{
				throw new ArgumentException("externalFileName has invalid format", "externalFileName");
			}

			string device = filename.Substring(0, endPos);
			if (device.Equals("R1", StringComparison.InvariantCultureIgnoreCase))
			{
				// R1 and STEU are both placed under the KRC drive with "\Mada" inserted after the
				// device folder; any other first segment becomes a drive name, e.g. "C\x.ini"
				// gives "C:\x.ini".
				filename = @"KRC:\R1\Mada" + filename.Substring(endPos);
			}
			else if (device.Equals("STEU", StringComparison.InvariantCultureIgnoreCase))
			{
				filename = @"KRC:\Steu\Mada" + filename.Substring(endPos);
			}
			else
			{
				filename = device + ":" + filename.Substring(endPos);
			}

			// The replace is case-sensitive and hits every "COMMON" anywhere in the path, not only
			// a folder name.
			filename = filename.Replace("COMMON", "Common");
			return filename;
		}

		/// <summary>
		/// The get robot path.
		/// </summary>
		/// <param name="cabinetType">
		///     The cabinet type.
		/// </param>
		/// <param name="robotMapping">
		///     The robot mapping.
		/// </param>
		/// <returns>
		///     The <see cref="string" />.
		/// </returns>
		internal string GetRobotPath(string cabinetType, ElementMapping robotMapping)
		{
			string robotPath = robotMapping.Parameters["TrafoPath"];
			// A leading "KRC4" is stripped because the cabinet type from GetCabinetTrafoType is
			// prepended again below.
			if (robotPath.StartsWith("KRC4"))
			{
				// It is not the platform dependent. The name of used structure is always fixed.
				robotPath = robotPath.Substring("KRC4".Length);
			}

			// Leading backslashes are removed because Path.Combine would otherwise treat the rest
			// as a rooted path and drop the cabinet type.
			while (robotPath.StartsWith("\\"))
			{
				robotPath = robotPath.Substring(1);
			}

			return Path.Combine(cabinetType, robotPath);
		}

		/// <summary>
		/// Gets the latest KSS setup directory among up to multiple installed KSS.
		/// </summary>
		/// <param name="kssMapping">
		///     The KSS mapping.
		/// </param>
		/// <param name="kssRoot">
		///     The root directory of all KSS paths.
		/// </param>
		/// <returns>
		///     The KSS setup directory.
		/// </returns>
		/// <exception cref="ProjectGeneratorException">
		///     If the version cannot be read.
		///     If the firmware type is invalid.
		/// </exception>
		private static string GetLatestKssSetupDirectory(ElementMapping kssMapping, string kssRoot)
		{
			var fwType2Prefix = new Dictionary<string, string>
			{
				{ "KSS", "KRC V" },
				{ "VSS", "VKR V" }
			};
			string version;

			// FirmwareVersion
			if (!kssMapping.Parameters.TryGetValue("FirmwareVersion", out version))
			{
				throw new ProjectGeneratorException(new MessageInfo(ExceptionSource.ProjectGenerator, 21));
			}

			string type;

			// FirmwareType
			if (!kssMapping.Parameters.TryGetValue("FirmwareType", out type))
			{
				throw new ProjectGeneratorException(new MessageInfo(ExceptionSource.ProjectGenerator, 21));
			}

			string fwPrefix;

			// Only the types KSS and VSS are known; any other firmware type is rejected.
			if (!fwType2Prefix.TryGetValue(type, out fwPrefix))
			{
				throw new ProjectGeneratorException(new MessageInfo(ExceptionSource.ProjectGenerator, 0));
			}

			// Example: type "KSS" with version "8.3" searches under kssRoot\"KRC V8.3".
			var firmware = fwPrefix + version;
			//use part of configuration folder name as search pattern
			var fullKssPath = Path.Combine(kssRoot, firmware);
			// System.Version needs at least major and minor, so a FirmwareVersion like "8" throws
			// here.
			var regex = KssSetupFolderRegex(new Version(version));
			var kssVersions = new List<string>();
			foreach (var dir in Directory.GetDirectories(fullKssPath))
			{
				var fileName = Path.GetFileName(dir);
				if (!String.IsNullOrEmpty(fileName))
				{
					if (regex.Match(fileName).Success)
					{
						kssVersions.Add(dir);
					}
				}
			}
			// Ordinal-sorted full paths; the last entry is taken as the newest setup. Last throws
			// if no folder matched the pattern.
			kssVersions.Sort();
			return kssVersions.Last();
		}

		/// <summary>
		/// Regex, to parse format of (all versions behind) specified FW/FIS version
		/// </summary>
		/// <param name="version">FW/FIS version</param>
		/// <returns>Regex, to parse format (up to one specific version, the scope of folder names within the setup directory like
		///     the following:
		///         max. V8.2:  "V__RC_5.1_PCRepresentative_KSSPath_2019022007_Build1708"
		///         V8.3:       "KR_C_Vservice_to_be_deleted_Xenon20_Build1707"
		///     )
		/// </returns>
		private static Regex KssSetupFolderRegex(Version version)
		{
			Version vKss82 = new Version("8.3");
			// Versions below 8.3 use the older folder name pattern; 8.3 and later
			// use the "KR_C_V" pattern.
			if (version < vKss82)
			{
				//for file pattern "V__RC_5.1_PCRepresentative_KSSPath_2019022007_Build1708"
				return new Regex(@"^(V)(_)(_).*?(_)(\d){4}$");
			}
			//for new file pattern after changing of KSS integration configuration "KR_C_Vservice_to_be_deleted_Xenon20_Build1707"
			return new Regex(@"^(KR)(_)(C)(_)(V).*?(_Build)(\d){4}$");
		}


		/// <summary>
		///     Gets the cabinet trafo type.
		/// </summary>
		/// <param name="trafoMapping">
		///     The trafo mapping.
		/// </param>
		/// <returns>
		///     The <see cref="string" />.
		/// </returns>
		private string GetCabinetTrafoType(ElementMapping trafoMapping)
		{
			if (trafoMapping == null)
			{
				// Without a trafo mapping the cabinet type defaults to KRC4.
				return "KRC4";
			}

			return trafoMapping.Parameters["CabinetType"];
		}

		/// <summary>
		/// Gets the full KSS path.
		/// e.g. "D:\KRC\LANDALIA\KSS15\A430024668_00_0030".
		/// </summary>
		/// <param name="kssMapping">
		///     The KSS mapping.
		/// </param>
		/// <returns>
		///     The <see cref="string" />.
		/// </returns>
		private string GetFullKssPath(ElementMapping kssMapping)
		{
			string kssPath;

			// An explicit KSSPath parameter takes priority over every other way of finding the
			// setup.
			if (kssMapping.Parameters.ContainsKey("KSSPath"))
			{
				kssPath = kssMapping.Parameters["KSSPath"];
			}
			else if (TheApplication.CurrentToolGuid == BelneVel.AtomsServices.AccessRights.KnownTools.WorkVisual)
			{
				// the current implementation uses the version number to search for version configuration folders.
				return GetLatestKssSetupDirectory(kssMapping, Environment.KSSRoot);
			}
			else if (Environment.UseKssPath)
			{
				kssPath = GetKssPathParameter(kssMapping);
			}
			else
			{
				// Fallback: the setup folder is named after the article number.
				kssPath = kssMapping.ArticelNumber;
			}

			return Path.Combine(Path.Combine(Environment.RootPath, Environment.KSSRoot), kssPath);
		}

		/// <summary>
		/// Gets the Path within the config file.
		/// </summary>
		/// <param name="kssMapping">
		/// The kss mapping.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>. 
		/// </returns>
		private string GetKssPathParameter(ElementMapping kssMapping)
		{
			BelneVel.Contracts.Version fwVersion;
			string fwVersionParameter;

			//FirmwareVersion
			fwVersion =
				new BelneVel.Contracts.Version(kssMapping.Parameters.TryGetValue("FirmwareVersion", out fwVersionParameter)
					? new Version(fwVersionParameter)
					: new Version());
			// Example: version 8.3.1 gives prefix "83"; with type "KSS" the key is "KssPath83KSS".
			// A missing FirmwareVersion gives "00".
			string prefix = (fwVersion.Major.ToString(CultureInfo.InvariantCulture)) + (fwVersion.Minor.ToString());

			// Firmware Type
			string type = kssMapping.Parameters["FirmwareType"];

			// app.config key, e.g. "KssPath51SF-K"
			var key = "KssPath" + prefix + type;
			// Returns null when the key is absent from the app settings.
			var value = ConfigurationManager.AppSettings[key];

			return value;
		}
	}
}
