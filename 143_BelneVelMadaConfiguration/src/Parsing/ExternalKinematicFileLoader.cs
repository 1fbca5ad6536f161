/*
 * Loads the configuration files for an external kinematic under a root path. Load creates the
 * loader, registers the known files, adds the tree search paths and then loads. The LoadFiles
 * override first creates the machine data file, found on the KRL search paths, as an untouched
 * file. It then removes the $robcor.dat and $machine.dat entries from the known list before the
 * base loading runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class ExternalKinematicFileLoader : MadaLoaderBase
	{
		private ExternalKinematicFileLoader(string motorFilesPath, string servoFilesPath, string supplyFilesPath)
			: base(motorFilesPath, servoFilesPath, supplyFilesPath)
		{
			MadaFiles = new List<MadaFile>();
		}

		public static IMadaFileLoader Load(string rootPath, string motorFilesPath, string servoFilesPath, string supplyFilesPath, IEnvironmentContext context, IMadaLogger logger)
		{
			ExternalKinematicFileLoader externalKinematicFileLoader = new ExternalKinematicFileLoader(motorFilesPath, servoFilesPath, supplyFilesPath)
			{
				Logger = logger,
				RootPath = rootPath,
				Context = context
			};
			externalKinematicFileLoader.InitializeKnownMadaFiles(true);
			externalKinematicFileLoader.AddTreeSearchPaths();
			externalKinematicFileLoader.LoadFiles();
			return externalKinematicFileLoader;
		}

		/// <summary>
		/// Passes null for the motor, servo and supply paths.
		/// </summary>
		public static IMadaFileLoader Load(string rootPath, IEnvironmentContext context, IMadaLogger logger)
		{
			return Load(rootPath, null, null, null, context, logger);
		}

		internal override void LoadFiles()
		{
			string machineDatPath = GetMachineDatPath();
			CreateMadaFileInstance(typeof(UntouchedMadaFile), machineDatPath, "$machine.dat");
			// First throws InvalidOperationException if no known entry ends with $robcor.dat; the
			// next line does the same for $machine.dat.
			KnownMadaFiles.Remove(KnownMadaFiles.First((MadaLoaderBase.KnownMadaFile kmf) => kmf.Path.EndsWith("$robcor.dat")));
			KnownMadaFiles.Remove(KnownMadaFiles.First((MadaLoaderBase.KnownMadaFile kmf) => kmf.Path.EndsWith("$machine.dat")));
			base.LoadFiles();
		}

		private string GetMachineDatPath()
		{
			// Returns the first search path, in list order, that contains a $machine.dat file.
			foreach (string krlSearchPath in KrlSearchPaths)
			{
				if (Directory.Exists(krlSearchPath))
				{
					string text = Path.Combine(krlSearchPath, "$machine.dat");
					if (File.Exists(text))
					{
						return text;
					}
				}
			}
			// Fallback: the first search path must hold exactly one .dat file, and that file is
			// used as the machine data. Zero files or several files both throw ArgumentException.
			string[] files = Directory.GetFiles(KrlSearchPaths[0], "*.dat");
			if (files.Length != 1)
			{
				throw new ArgumentException($"The path '{KrlSearchPaths[0]}' contains more than one .dat file. Only one is allowed and this has to contain the $machine.dat data !");
			}
			return files[0];
		}
	}
}
