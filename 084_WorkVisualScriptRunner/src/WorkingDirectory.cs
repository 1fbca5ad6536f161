using System;
using System.IO;

namespace WorkVisual.ScriptRunner
{
	/// <summary>
	/// Makes the given directory the current directory until disposed, then restores the previous
	/// one. A null or empty directory leaves the current directory as it is.
	/// </summary>
	public sealed class WorkingDirectory : IDisposable
	{
		private readonly string previousDirectory;

		public WorkingDirectory(string directory)
		{
			if (!string.IsNullOrEmpty(directory))
			{
				this.previousDirectory = Directory.GetCurrentDirectory();
				Directory.SetCurrentDirectory(directory);
			}
		}

		public void Dispose()
		{
			if (this.previousDirectory != null)
			{
				Directory.SetCurrentDirectory(this.previousDirectory);
			}
		}
	}
}
