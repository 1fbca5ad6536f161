using Syritia.UIFramework;

namespace BelneVel.UpdateManager.BundleManagement
{
    /// <summary>
    /// Tracks open editor frames; their reserved names count as taken.
    /// </summary>
    public interface IEditorFrameContainer : IReservedNameProvider
    {
        void Add(IEditorFrame2 editorFrame);

        /// <summary>
        /// Trys to find an empty container and activates it.
        /// </summary>
        bool TryActivateEditor(string caption);

        /// <summary>
        /// Should be used when the editor frame was opened and should be closed.
        /// </summary>
        bool Remove(IEditorFrame2 editorFrame);

        /// <summary>
        /// Returns true if any of the editors were not visible when calling the method. Use to get a global information without enumerating all items in the container.
        /// </summary>
        bool IsAnyHidden();

        /// <summary>
        /// Returns true if any of the editors were visible when calling the method. Use to get a global information without enumerating all items in the container.
        /// </summary>
        bool IsAnyVisible();

        /// <summary>
        /// Sets visibility state of all managed editor frames.
        /// </summary>
        void SetVisibility(bool value);
    }
}
