namespace Syritia.UIFramework
{
    /// <summary>
    /// A panel of the status bar.
    /// </summary>
    public interface ISyritiaStatusBarPanel2
    {
        object Control { get; set; }

        string Text { get; set; }
    }
}
