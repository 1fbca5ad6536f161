namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Import-export success page
    /// </summary>
    public partial class ImportExportSuccess : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportSuccess"/> class.
        /// </summary>
        /// <param name="filter">The import export filter.</param>
        public ImportExportSuccess(ImportExportFilter filter)
            : this()
        {
            // Without resources, both labels keep their designer texts.
            if (filter.Resources != null)
            {
                lblCaption.Text = filter.IsImport ? filter.Resources.Strings["ImportSuccessCaption"] : Properties.Resources.ExportSuccessCaption;

                // {0} receives the number of selected source paths, not the number of files
                // copied.
                var successText = string.Format(filter.IsImport ? filter.Resources.Strings["ImportSuccessText"] : Properties.Resources.ExportSuccessText, filter.SourcePaths.Count);
                if (filter.EditorRefreshed)
                {
                    var editorSuccessText = Properties.Resources.TraceAnalysisEditorRefreshSuccessMessage;

                    // {1} is used twice, which puts a blank line before the editor refresh
                    // message.
                    successText = string.Format("{0}{1}{1}{2}", successText, Environment.NewLine, editorSuccessText);
                }

                lblSuccessText.Text = successText;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportSuccess"/> class.
        /// </summary>
        public ImportExportSuccess()
        {
            InitializeComponent();
        }
    }
}
