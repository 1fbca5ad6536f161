namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    public partial class SelectedObjectsViewModel
    {
        /// <summary>
        /// Whether Caliburn keeps the attached views for reuse. Caliburn.Micro 5 has no such switch on
        /// Screen: its views are attached again on each activation, so the value is only kept here.
        /// </summary>
        public bool CacheViews { get; set; }
    }
}
