using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.FileDelete;

namespace BelneVel.AtomsServices.OptionHandling.FileDelete
{
	/// <summary>
	/// Implementation of <see cref="IFileDeleteResult"/>.
	/// </summary>
	public class FileDeleteResult : IFileDeleteResult
	{
		internal FileDeleteResult()
		{
			// Starts empty so HasErrors is false until a failure is recorded; a result with no
			// errors means every applicable file was handled or skipped.
			Errors = new List<FileDeleteError>();
		}

		/// <summary>
		/// A list of all errors, which occurred, during the file delete process. The error info is stored in the pair.
		/// </summary>
		public IList<FileDeleteError> Errors { get; private set; }

		/// <summary>
		/// Is set to true, if at least one of the files in the hold back list is not found or contains other errors.
		/// </summary>
		public bool HasErrors { get { return Errors.Any(); } }
	}
}
