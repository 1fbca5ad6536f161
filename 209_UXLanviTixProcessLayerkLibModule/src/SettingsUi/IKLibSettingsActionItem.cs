namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    /// <summary>
    ///     The KLibSettingsActionItem interface may be implemented by UiProperties
    ///     that may handle state changes of the custom actions box.
    /// </summary>
    public interface IKLibSettingsActionItem
    {
        /// <summary>
        /// True, if action box is open
        /// </summary>
        bool IsOpen { get; set; }
    }
}
