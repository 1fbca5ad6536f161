/*
 * Read-only IKrlFile over a system module. Reads come from the module's stream; write, delete and
 * move throw NotSupportedException; Exists is always true. The full path gets a "KRC:/" prefix,
 * and the parent is the file system root.
 */
using System;
using System.IO;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Io;

namespace LanviTix.Programming.Editor
{
	internal class OperateKrlFile : IKrlFile
	{
		private readonly SystemModule systemModule;

		public OperateKrlFile(IKrlFileSystem fileSystem, string fileSystemPath, SystemModule systemModule)
		{
			FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));

			if (fileSystemPath == null)
			{
				throw new ArgumentNullException(nameof(fileSystemPath));
			}

			this.systemModule = systemModule ?? throw new ArgumentNullException(nameof(systemModule));

			// Example: "R1/foo.src" gives FullPath "KRC:/R1/foo.src" and Name "foo.src".
			FullPath = "KRC:/" + fileSystemPath;
			Name = Path.GetFileName(fileSystemPath);
		}

		public bool Exists { get; } = true;

		/// <summary>
		/// Opens this file in read mode.
		/// The stream must be closed by the caller after reading is completed.
		/// </summary>
		public Stream OpenRead() =>
			systemModule.OpenRead();

		public Stream OpenWrite() =>
			throw new NotSupportedException();

		public void Delete() =>
			throw new NotSupportedException();

		public void Move(string newFullPath) =>
			throw new NotSupportedException();

		public IKrlFileSystem FileSystem { get; }

		public IKrlDirectory Parent => FileSystem.Root;

		public string FullPath { get; }

		public string Name { get; }
	}
}
