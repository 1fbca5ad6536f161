using System;
using System.IO;

using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
	/// <summary>
	/// Represents a KRL file that is stored in memory.
	/// </summary>
	internal class MemoryKrlFile : KrlFileBase
	{
		private byte[] krlContent;

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryKrlFile"/> class.
		/// </summary>
		/// <param name="fileSystem">The KRL file system.</param>
		/// <param name="parent">The parent directory.</param>
		/// <param name="name">The name of the file.</param>
		public MemoryKrlFile(KrlFileSystemBase fileSystem, KrlDirectoryBase parent, string name) : base(fileSystem, parent, name)
		{
			// Starts with an empty array rather than null, so OpenRead works before anything has
			// been written.
			krlContent = Array.Empty<byte>();
		}

		/// <summary>
		/// Opens the file for reading.
		/// </summary>
		/// <returns>A <see cref="Stream"/> that allows reading the file's contents.</returns>
		public override Stream OpenRead()
		{
			return new MemoryStream(this.krlContent);
		}

		/// <summary>
		/// Opens the file for writing.
		/// </summary>
		/// <returns>A <see cref="Stream"/> that allows writing the file's contents.</returns>
		public override Stream OpenWrite()
		{
			MemoryStream memoryStream = new MemoryStream();
			return new StreamWrapper(
				memoryStream,
				() =>
				{
					// The content is swapped for a new array only when the wrapper invokes this
					// callback. Streams already opened for reading keep the array they were given.
					// The change event fires after the new content is in place.
					this.krlContent = memoryStream.ToArray();
					this.RaiseFileChanged();
				});
		}

		/// <summary>
		/// Updates the parent directory and name of the file.
		/// </summary>
		/// <param name="parent">The new parent directory.</param>
		/// <param name="newName">The new name.</param>
		internal void Update(MemoryKrlDirectory parent, string newName)
		{
			base.Update(parent, newName);
		}
	}
}
