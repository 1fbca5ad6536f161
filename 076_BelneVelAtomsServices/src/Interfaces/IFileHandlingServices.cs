namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// SingleFileOnly is 0, the default, and only ModuleWithRequest can prompt the user. Rename
    /// takes this mode, while RenameAllowed is the separate permission check, which can run
    /// silently.
    /// </summary>
    public enum RenameMode
    {
        /// <summary>
        /// No submodules are renamed, nor do they get a rename-request from user.
        /// </summary>
        SingleFileOnly,

        /// <summary>
        /// All submodules of module are renamed, no rename occurs for AE or AM files
        /// </summary>
        ModuleSilent,

        /// <summary>
        /// All submodules of module are renamed, the user is asked if he wants to rename AE or AM files
        /// </summary>
        ModuleWithRequest,

        // Name used by the TreeViews code.
        FileSystemOnly = 3,

        ReferenceUpdated,

        // Names of the editors' rename handlers: a plain file rename, a module rename without asking,
        // and a module rename that asks for the other files.
        SimpleFile = SingleFileOnly,
        ForceModule = ModuleSilent,
        AutomaticallyDistinct = ModuleWithRequest,
        // Name of the editors adapter for the module rename the editor's refactoring asks for (the editor has
        // updated the references): the module's files are renamed without asking.
        RenameAndKeepReferences = ModuleSilent
    }

    /// <summary>
    /// Defines file handling and file renaming services independent from the used data model.
    /// </summary>
    public interface IFileHandlingServices
    {
        #region Methods

        /// <summary>
        /// Initialization of the file handling services in SyritiaLiKo and/or Artos
        /// </summary>
        void Initialize();

        /// <summary>
        /// Shows a message box asking for permission to rename specified system resources and their sub components.
        /// </summary>
        /// <param name="oldPath">System resource to be renamed (as path used in ArcObjects).</param>
        /// <param name="newPath">Desired new name.</param>
        /// <param name="silent">If set, does not show any messages but fails instead.</param>
        /// <returns>True, if rename is allowed, false otherwise (e.g. because user denied the request).</returns>
        bool RenameAllowed(string oldPath, string newPath, bool silent);

        /// <summary>
        /// Renames specified system resources and their sub components.
        /// </summary>
        /// <param name="path">System resource to be renamed (as path used in ArcObjects).</param>
        /// <param name="newPath">Desired new name.</param>
        /// <param name="mode">Renaming behaviour</param>
        /// <returns>True, if the rename was successful, false otherwise.</returns>
        bool Rename(string path, string newPath, RenameMode mode);

        #endregion
    }
}
