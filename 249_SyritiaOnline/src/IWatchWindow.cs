namespace Syritia.Online
{
    /// <summary>
    /// A window listing watched variables.
    /// </summary>
    public interface IWatchWindow
    {
        bool CanAddVariableOfType(string dataType);

        void AddVariable(OnlineItemDescriptor item, string name);
    }
}
