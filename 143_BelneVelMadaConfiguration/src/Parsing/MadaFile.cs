using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// The abstract base class of all Mada files.
	/// </summary>
	/// <remarks>
	/// This class is a reduced version of RawFile of mada-configuration-tools and merged with Mada file.
	/// </remarks>
	public abstract class MadaFile
	{
		/// <summary>
		/// The name of the file with extension.
		/// </summary>
		private string fileName;

		/// <summary>
		/// Gets the full path of that file.
		/// </summary>
		public string Path { get; set; }

		/// <summary>
		/// Gets the version of the Krc software this file represents.
		/// </summary>
		/// <value>The version of the Krc software this file represents.</value>
		public Version KrcVersion { get; internal set; }

		/// <summary>
		/// Gets the name of the file with extension.
		/// </summary>
		[NotNull]
		public virtual string FileName
		{
			// Derived once from Path and cached; changing Path later does not change FileName
			// unless it was never read.
			get { return fileName ?? (fileName = System.IO.Path.GetFileName(Path)); }

			// An explicit name overrides the one derived from Path.
			set { fileName = value; }
		}

		/// <summary>
		/// Gets the reference to the loader. The loader manage the additional loading of files.
		/// </summary>
		public IMadaFileLoader Loader { get; internal set; }

		/// <summary>
		/// Manifest for external files as KRCAxes.xml (external files).
		/// </summary>
		public ExternalFileManifest Manifest { get; internal set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="MadaFile"/> class.
		/// </summary>
		protected MadaFile()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MadaFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The file path which should be opened.
		/// </param>
		/// <param name="loader">
		/// The loader which  manages the additional loading.
		/// </param> 
		protected MadaFile(string path, IMadaFileLoader loader)
		{
			// KrcVersion is only set when the loader has a context; otherwise it stays null.
			Loader = loader;
			Path = path;
			if (loader != null && loader.Context != null)
			{
				// Every file loaded through the same loader shares the context's KRC version.
				KrcVersion = loader.Context.KrcVersion;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MadaFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The file path which should be opened.
		/// </param>
		/// <param name="version">
		/// The version of the Krc.
		/// </param>
		protected MadaFile(string path, Version version)
		{
			// Used by files created without a loader, so Loader stays null.
			Path = path;
			KrcVersion = version;
		}

		/// <summary>
		/// Saves the content of the file to the given path.
		/// </summary>
		/// <param name="path">
		/// The new file path.
		/// </param>
		public virtual void Save(string path)
		{
			// FileMode.Create truncates an existing file; other readers may still open it while it
			// is written.
			using (var stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				Save(stream);
			}
		}

		/// <summary>
		/// Writes the content to the stream.
		/// </summary>
		/// <param name="stream">
		/// The stream in which the content should be written.
		/// </param>
		public abstract void Save(Stream stream);

		/// <summary>
		/// Throws an exception if there is an error.
		/// </summary>
		public virtual void ThrowOnErrors()
		{
		}

		/// <summary>
		/// Returns a string that represents this instance.
		/// </summary>
		/// <returns>
		/// Returns the path in that case.
		/// </returns>
		public override string ToString()
		{
			// Files built from content alone may have no path, so the type name is returned
			// instead.
			if (string.IsNullOrEmpty(Path))
			{
				return base.ToString();
			}

			return Path;
		}
	}
}
