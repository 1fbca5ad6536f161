using System;

namespace BelneVel.KRCModel.SystemEvents
{
	/// <summary>
	/// Provides data for the Cross3Application.RestoreAllCompleted event 
	/// </summary>
	public class RestoreAllCompletedEventArgs : EventArgs
	{
		private bool wasOk;

		public RestoreAllCompletedEventArgs(bool wasOk)
		{
			this.wasOk = wasOk;
		}

		/// <summary>
		/// Shows whether the restore completed successfully
		/// </summary>
		public bool WasOk
		{
			get { return this.wasOk; }
		}
	}

	/// <summary>
	/// Provides data for the Cross3Application.FileSystemContentsChanged event
	/// </summary>
	public class FileSystemContentsChangedEventArgs : EventArgs
	{
		private string[] basePathes;

		/// <summary>
		/// Indicates that one or more changes have been occurred within the file system scope 
		/// that are specified by a given base path and a modification
		/// </summary>
		/// <param name="basePathes">The base path describing the scope were changes have been occurred</param>
		public FileSystemContentsChangedEventArgs(string[] basePathes)
		{
			// Rejects a null array and any null or empty entry. An empty array is allowed.
			if (basePathes == null)
			{
				throw new ArgumentNullException("basePathes");
			}

			for (int i = 0; i < basePathes.Length; i++)
			{
				if (basePathes[i] == null)
				{
					throw new ArgumentNullException(string.Format("basePathes[{0}]", i));
				}
				if (basePathes[i] == string.Empty)
				{
					throw new ArgumentException(string.Format("basePathes[{0}] is empty", i));
				}
			}

			// The array is stored without a copy. BasePathes returns this same array, so later
			// changes to it bypass these checks.
			this.basePathes = basePathes;
		}

		/// <summary>
		/// Returns an array of one or more base path(s)
		/// </summary>
		public string[] BasePathes
		{
			get { return this.basePathes; }
		}
	}
}
