namespace LanviTix.ObjectStoreMagic.OptionsHandling
{
    public partial class ControllerOptionsViewModel
    {
        /// <summary>
        /// Whether the view may be cached and reused; Caliburn.Micro 4 and later no longer keep this
        /// flag on the screen, so the view model keeps it.
        /// </summary>
        public bool CacheViews { get; set; }
    }
}
