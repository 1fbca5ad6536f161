using System.IO;
using BelneVel.Atoms.Device;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// A file that may be written by the transformation.
	/// </summary>
	public class DeployableItem: IDeployable
	{
		/// <summary>
		/// Holds the text to write and where to write it; all fields start null until set.
		/// </summary>
		string content;
		string sourceFile;
		string directory;

		/// <summary>
		/// Delivers reference to itself.
		/// </summary>
		public DeployableItem TargetOutput
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Gives information how this file may further be deployed.
		/// </summary>
		public virtual ExternalFileManifest DeploymentDescription
		{
			// A new empty manifest on every call; subclasses override to describe further
			// deployment.
			get
			{
				return new ExternalFileManifest();
			}
		}

		/// <summary>
		/// Delivers reference to the the file on the disk.
		/// </summary>
		public string SourceFile
		{
			get
			{
				return sourceFile;
			}

			set
			{
				sourceFile = value;
			}
		}

		/// <summary>
		/// The directory where the file will been written.
		/// </summary>
		public string Directory
		{
			get
			{
				return directory;
			}

			set
			{
				directory = value;
			}
		}

		/// <summary>
		/// The path to this temporary file.
		/// </summary>
		public string FullPath
		{
			get
			{
				// Path.Combine throws while Directory or SourceFile is still null.
				return Path.Combine(Directory, SourceFile);
			}
		}

		/// <summary>
		/// The content of this file.
		/// </summary>
		public string Content
		{
			get
			{
				return content;
			}

			set
			{
				content = value;
			}
		}
	}
}
