namespace Syritia.UIFramework
{
    /// <summary>
    /// A control that can show the object at a path.
    /// </summary>
    public interface IJumpable
    {
        /// <summary>
        /// Shows the object at the path; false if there is none.
        /// </summary>
        bool Jump(string path, object tag);
    }
}
