using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// Loader for the mada files.
	/// </summary>
	/// <remarks>
	/// Equivalent to a class MadaFileLoader of mada-configuration-tools.
	/// </remarks>
	public class MadaFileLoader : MadaLoaderBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MadaFileLoader"/> class.
		/// </summary>
		/// <param name="rootPath">
		/// The file for which all contain files should be read.
		/// </param>
		/// <param name="motorFilesPath">
		/// The motor file path.
		/// </param>
		/// <param name="servoFilesPath">
		/// The servo file path.
		/// </param>
		/// <param name="supplyFilesPath">
		/// The supply file path.
		/// </param>
		private MadaFileLoader(string rootPath, string motorFilesPath, string servoFilesPath, string supplyFilesPath) : base(motorFilesPath, servoFilesPath, supplyFilesPath)
		{
			// The list starts empty and is filled by LoadFiles.
			MadaFiles = new List<MadaFile>();
			RootPath = rootPath;
		}

		/// <summary>
		/// Loads the files for the <paramref name="rootPath"/>
		/// </summary>
		/// <param name="rootPath">
		/// The file for which all contain files should be read.
		/// </param>
		/// <param name="motorFilesPath">
		/// The motor file path.
		/// </param>
		/// <param name="servoFilesPath">
		/// The servo file path.
		/// </param>
		/// <param name="supplyFilesPath">
		/// The supply file path.
		/// </param>
		/// <param name="context">
		/// The context to which the Krc is deployed.
		/// </param>
		/// <param name="logger">
		/// The logger.
		/// </param>
		/// <returns>
		/// Returns the loader for the Mada files.
		/// </returns>
		[NotNull]
		public static MadaFileLoader Load(string rootPath, string motorFilesPath, string servoFilesPath, string supplyFilesPath, IEnvironmentContext context, IMadaLogger logger)
		{
			// Logger and Context must be set before loading, because the files read the KRC
			// version from the context.
			var loader = new MadaFileLoader(rootPath, motorFilesPath, servoFilesPath, supplyFilesPath) { Logger = logger, Context = context };
			// Known file types are registered first so LoadFiles can map each file to its class.
			loader.InitializeKnownMadaFiles(false);

			// Extra tree search paths are added only on the target environment.
			if (context.EnvironmentInfo == EnvironmentInfo.Target)
			{
				// Must come before LoadFiles so the referenced files can be found in those paths.
				loader.AddTreeSearchPaths();
			}

			// Reads the root file and everything it references, in one pass.
			loader.LoadFiles();

			return loader;
		}

		/// <summary>
		/// Loads the files for the <paramref name="rootPath"/> without separate motor, servo and supply file paths.
		/// </summary>
		/// <param name="rootPath">
		/// The file for which all contain files should be read.
		/// </param>
		/// <param name="context">
		/// The context to which the Krc is deployed.
		/// </param>
		/// <param name="logger">
		/// The logger.
		/// </param>
		/// <returns>
		/// Returns the loader for the Mada files.
		/// </returns>
		public static MadaFileLoader Load([NotNull] string rootPath, [NotNull] IEnvironmentContext context, [NotNull] IMadaLogger logger)
		{
			// Passes null for the motor, servo and supply paths so the base class gets no separate
			// folders.
			return Load(rootPath, null, null, null, context, logger);
		}
	}
}
