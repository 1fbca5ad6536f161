using System;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
	/// <summary>
	/// Class as base for all file delete errors.
	/// </summary>
	public class FileDeleteError
	{
		/// <summary>
		/// Creates a <see cref="FileDeleteError"/>.
		/// </summary>
		/// <param name="errorType"><see cref="FileDeleteErrorType"/> of the error.</param>
		/// <param name="fileToDelete">path of the file that could not be deleted</param>
		public FileDeleteError(FileDeleteErrorType errorType, [NotNull] string fileToDelete)
		{
			// The path is required because it identifies which delete failed, while the additional
			// message may be null.
			if (fileToDelete == null)
			{
				throw new ArgumentNullException("fileToDelete");
			}
			FileToDelete = fileToDelete;
			ErrorType = errorType;
		}
		/// <summary>
		/// Creates a <see cref="FileDeleteError"/>.
		/// </summary>
		/// <param name="errorType"><see cref="FileDeleteErrorType"/> of the error.</param>
		/// <param name="fileToDelete">path of the file that could not be deleted</param>
		/// <param name="additionalMessage">additional message to show</param>
		public FileDeleteError(FileDeleteErrorType errorType, [NotNull] string fileToDelete, string additionalMessage)
			: this(errorType, fileToDelete)
		{
			AdditionalMessage = additionalMessage;
		}
		/// <summary>
		/// <see cref="FileDeleteErrorType"/> of the error.
		/// </summary>
		public FileDeleteErrorType ErrorType { get; private set; }
		/// <summary>
		/// Path of the file that could not be deleted
		/// </summary>
		public string FileToDelete { get; private set; }
		/// <summary>
		/// Additional message to give reason of failure.
		/// </summary>
		public string AdditionalMessage { get; private set; }
	}
}
