/*
 * Holds the export target path and the layout and overwrite flags. Each assignment raises a
 * property change notification, so bound panel controls refresh when code such as BrowseFile
 * changes a value.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using Caliburn.Micro;

    /// <summary>
    /// Holds the settings required to export a project.
    /// </summary>
    public class ExportProjectSettings : PropertyChangedBase
    {
        private string exportFilePath;
        private bool includeLayout;
        private bool overwrite;

        public string ExportFilePath
        {
            get => this.exportFilePath;
            set
            {
                this.exportFilePath = value;
                // Raised on every set, even when the value is unchanged.
                this.NotifyOfPropertyChange("ExportFilePath");
            }
        }

        public bool IncludeLayout
        {
            get => this.includeLayout;
            set
            {
                this.includeLayout = value;
                this.NotifyOfPropertyChange("IncludeLayout");
            }
        }

        public bool Overwrite
        {
            get => this.overwrite;
            set
            {
                this.overwrite = value;
                this.NotifyOfPropertyChange("Overwrite");
            }
        }
    }
}
