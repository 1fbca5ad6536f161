namespace Syritia.UIFramework
{
    /// <summary>
    /// An editor control that knows whether its content is saved.
    /// </summary>
    public interface IEditorControl
    {
        bool IsModified { get; }

        /// <summary>
        /// Tells the control that its content has been saved.
        /// </summary>
        void NotifyContentPersistent();
    }
}
