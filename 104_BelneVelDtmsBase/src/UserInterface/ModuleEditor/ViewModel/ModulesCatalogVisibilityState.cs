namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    /// <summary>
    /// Represents the visibility state of the modules catalog.
    /// </summary>
    public enum ModulesCatalogVisibilityState
    {
        /// <summary>
        /// Visibility depends on monitoring state of lightening. Hide/show on demand.
        /// </summary>
        Automatic,

        /// <summary>
        /// Always show the modules catalog.
        /// </summary>
        AlwaysVisible,

        /// <summary>
        /// Always hide the module catalog.
        /// </summary>
        AlwaysHidden
    }
}
