using BelneVel.Inspection.RobotInfo.Contracts.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace BelneVel.Inspection.PrintDocuments
{
    public partial class RobotInfoPaper : FlowDocument
    {
        public RobotInfoPaper()
        {
            // Loads the print layout declared in the paired XAML file; the sheet's content comes
            // from there, not from this constructor.
            InitializeComponent();
        }

        /// <summary>
        /// Gets the paginator that prints or writes the sheet page by page.
        /// </summary>
        public DocumentPaginator DocumentPaginator => ((IDocumentPaginatorSource)this).DocumentPaginator;
    }
}
