namespace Syritia.UIFramework
{
    /// <summary>
    /// Marks an editor control that keeps its state between sessions.
    /// </summary>
    public interface IEditorControlPersistence
    {
    }
}
