#region Usings

using BelneVel.Editors.Krl;

#endregion

namespace BelneVel.EditorsAdapter.KrlModelManagers
{
    /// <summary>
    ///     The KRL models of the controller files below the repositories' root folder (the file system side of the
    ///     <see cref="CombinedKrlModelManager" />): every program file there is parsed into one model.
    /// </summary>
    public class RepositoryKrlModelManager : FileSystemKrlModelManager
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="RepositoryKrlModelManager" /> class.
        /// </summary>
        /// <param name="repositoriesRoot">The folder that holds the repositories.</param>
        public RepositoryKrlModelManager(string repositoriesRoot)
            : base(repositoriesRoot)
        {
        }
    }
}
