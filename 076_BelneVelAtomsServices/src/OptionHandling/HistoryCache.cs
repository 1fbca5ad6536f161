/*
 * Holds a working directory with file history and file manipulation history collections, all set
 * once by the constructor; the collections are kept by reference, so changes made through them are
 * visible to every holder.
 */
namespace BelneVel.AtomsServices.OptionHandling
{
    using System.Collections.Generic;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

	internal class HistoryCache
	{
		/// <summary>
		/// No argument is checked, so null values are stored as given.
		/// </summary>
		public HistoryCache(string workingDirectory, ICollection<FileHistory> fileHistories, ICollection<FileManipulationHistory> fileManipulationHistories)
		{
			this.WorkingDirectory = workingDirectory;
			this.FileHistories = fileHistories;
			this.FileManipulationHistories = fileManipulationHistories;
		}

		public string WorkingDirectory { get; private set; }
		public ICollection<FileHistory> FileHistories { get; private set; }
		public ICollection<FileManipulationHistory> FileManipulationHistories { get; private set; }
	}
}
