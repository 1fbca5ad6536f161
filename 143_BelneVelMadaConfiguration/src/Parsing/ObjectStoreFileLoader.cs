/*
 * Loads configuration files from an archive folder instead of the file system. Load sets an empty
 * root path, registers the known files and loads them without adding search paths. The overrides
 * send file creation and existence checks through the archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syritia.Archive;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class ObjectStoreFileLoader : MadaLoaderBase
	{
		private IArchiveFolder ExternalFilesRepository { get; set; }

		private ObjectStoreFileLoader()
			: base(null, null, null)
		{
			MadaFiles = new List<MadaFile>();
		}

		public static ObjectStoreFileLoader Load(IArchiveFolder externalFilesRepository, IEnvironmentContext context, IMadaLogger logger)
		{
			ObjectStoreFileLoader objectStoreFileLoader = new ObjectStoreFileLoader
			{
				ExternalFilesRepository = externalFilesRepository,
				Logger = logger,
				Context = context,
				RootPath = string.Empty
			};
			objectStoreFileLoader.InitializeKnownMadaFiles(false);
			objectStoreFileLoader.LoadFiles();
			return objectStoreFileLoader;
		}

		internal override MadaFile CreateMadaFileInstance(Type madaFileType, string path, string fileName = null)
		{
			// The stream is open only while the file object is being constructed, so each file
			// type must read its data in its (path, Stream, loader) constructor. If no such
			// constructor exists, Activator throws MissingMethodException.
			using (Stream stream = ExternalFilesRepository.GetFile(path).OpenRead())
			{
				MadaFile madaFile = Activator.CreateInstance(madaFileType, path, stream, this) as MadaFile;
				if (madaFile != null)
				{
					base.MadaFiles.Add(madaFile);
					Logger.Info("Created a {0} type for the file {1}", madaFileType, path);
					Logger.Info(string.Empty);
					return madaFile;
				}
			}
			// Reached when the created object is not a MadaFile, since the as cast then gives
			// null.
			throw new FileLoadException("Could not load the file : ", path);
		}

		internal override bool FileExists(string path)
		{
			return ExternalFilesRepository.FileExists(path);
		}
	}
}
