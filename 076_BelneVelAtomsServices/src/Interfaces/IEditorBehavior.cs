namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// When SolutionDependant is true, the editor is restricted to IImplicitStoring object stores,
    /// as the comment below describes.
    /// </summary>
    public interface IEditorBehavior
    {
        #region Properties

        /// <summary>
        /// Determines if an editor is solution dependent.
        /// If an editor marked as solution dependent, it should only open inside a
        /// <see cref="Syritia.ObjectStore.IImplicitStoring"/> <see cref="Syritia.ObjectStore.IObjectStore"/>.
        /// If it is not solution dependent it should open in any <see cref="Syritia.ObjectStore.IObjectStore"/>
        /// environment an cache changes in an self holding <see cref="Syritia.ObjectStore.IObjectStore"/> database.
        /// </summary>
        bool SolutionDependant { get; }

        #endregion
    }
}
