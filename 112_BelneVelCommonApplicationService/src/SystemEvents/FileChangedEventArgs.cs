namespace BelneVel.Common.ApplicationServices.SystemEvents
{
	using System;

	/// <summary>
	/// Event arguments for file change events
	/// </summary>
	public class FileChangedEventArgs : EventArgs
	{
		private FileChangeType changeType;
		private string path;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileChangedEventArgs"/> class
		/// </summary>
		/// <param name="changeType">The type of change</param>
		/// <param name="path">The full path of the file</param>
		public FileChangedEventArgs(FileChangeType changeType, string path)
		{
			// A null path is rejected here so that Equals and GetHashCode can call into the path
			// without a null check.
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			this.path = path;
			this.changeType = changeType;
		}

		/// <summary>
		/// Gets the full path of the changed file 
		/// </summary>
		public string FullPath
		{
			get
			{
				return this.path;
			}
		}

		/// <summary>
		/// Gets the type of change 
		/// </summary>
		public FileChangeType ChangeType
		{
			get
			{
				return this.changeType;
			}
		}

		/// <summary>
		/// Test if two event instances are equivalent
		/// </summary>
		/// <param name="obj">other instance</param>
		/// <returns>true if both instances are equivalent</returns>
		public override bool Equals(object obj)
		{
			FileChangedEventArgs other = obj as FileChangedEventArgs;
			if (other == null)
			{
				return false;
			}

			// Equal only with the same change type and the same path, compared case-sensitively,
			// so paths differing only in case count as different changes.
			return this.changeType.Equals(other.changeType) && this.path.Equals(other.path);
		}

		/// <summary>
		/// Calculates hash code
		/// </summary>
		/// <returns>The hash value</returns>
		public override int GetHashCode()
		{
			// Built from the same two fields as Equals, so equal instances always hash alike.
			return this.changeType.GetHashCode() ^ this.path.GetHashCode();
		}
	}
}
