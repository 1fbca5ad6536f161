namespace BelneVel.Diff.Components
{
    /// <summary>
    /// Tree navigation uses this to find changed nodes. HasAnyChanges covers this element together
    /// with its children, while the two properties separate them.
    /// </summary>
    public interface INavigationSupport
    {
        /// <summary>
        ///     Gets if this or any children have any kind of changes.
        /// </summary>
        bool HasAnyChanges();

        /// <summary>
        ///     Gets a value indicating whether there are changes on this element.
        /// </summary>
        bool HasChanges { get; }

        /// <summary>
        ///     Gets a value indicating whether there are changes on any of the children.
        /// </summary>
        bool ChildrenHaveChanges { get; }
    }
}
