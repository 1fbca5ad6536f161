namespace Syritia.UIFramework
{
    /// <summary>
    /// A window of the framework (editor or control bar) and the context its commands run in.
    /// </summary>
    public interface IFrameworkWindow2
    {
        object Control { get; }

        string WindowContext { get; }
    }
}
