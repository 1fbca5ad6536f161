using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace BelneVel.Interfaces.PrintManager
{
    public interface IPrintableDocument
    {
        /// <summary>
        /// The name of this document to show in the list view.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The actual document to print
        /// </summary>
        FlowDocument Document { get; }
        
        /// <summary>
        /// Child documents, which allow a document to be printed as a tree.
        /// </summary>
        IEnumerable<IPrintableDocument> Documents { get; }

        /// <summary>
        /// In the header and footer the title is printed once for every page of the document.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// If the header and footer of the page should be printed.
        /// </summary>
        bool PrintHeaderAndFooter { get; }

        /// <summary>
        /// If this document is an appendix.
        /// </summary>
        bool IsAppendix { get; }

        /// <summary>
        /// The icon which is on the left side of the page on the bottom.
        /// </summary>
        BitmapSource Icon { get; }
    }
}
