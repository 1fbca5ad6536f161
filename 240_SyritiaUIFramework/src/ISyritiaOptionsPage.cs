namespace Syritia.UIFramework
{
    /// <summary>
    /// A page of the options dialog.
    /// </summary>
    public interface ISyritiaOptionsPage
    {
        /// <summary>
        /// Checks the input; false keeps the dialog open.
        /// </summary>
        bool Validate();
    }
}
