using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
	/// <summary>
	/// Contains event data of a RepositoryChanged event which occurs after a file has
	/// been changed in the repository.
	/// </summary>
	public class FileChangedEventArgs : RepositoryChangedEventArgs
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FileChangedEventArgs"/> class.
        /// </summary>
        /// <param name="file">The file which has been changed.</param>
        public FileChangedEventArgs(IFile file) : 
            base(file)
        {
            // The file is kept here as well as in the base class so handlers get it typed as
            // IFile.
            File = file;
        }

        /// <summary>
        /// Gets the file which has been changed.
        /// </summary>
        public IFile File
        {
            get; private set;
        }
	}



}
