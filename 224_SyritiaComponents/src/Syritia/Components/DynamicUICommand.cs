namespace Syritia.Components
{
    /// <summary>
    /// A command whose display texts and icon are set at run time.
    /// </summary>
    public abstract class DynamicUICommand : Command
    {
        public string DisplayName { get; set; }

        public string ToolTipText { get; set; }

        public string IconName { get; set; }
    }
}
