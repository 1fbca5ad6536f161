/*
 * Carries the file or folder path of a paste together with the exception it produced.
 */
using System;

namespace BelneVel.WorkOnline.View
{
	public class PasteEventArgs: EventArgs
	{
		public PasteEventArgs(
			string fileOrFolder,
			Exception ex)
		{
			FileOrFolder = fileOrFolder;
			Exception = ex;
		}
		
		public string FileOrFolder { get; set; }
		
		public Exception Exception { get; private set; }
	}
}
