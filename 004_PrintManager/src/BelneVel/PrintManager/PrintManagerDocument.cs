/*
 * Represents one node in the print dialog's tree, wrapping an optional IPrintableDocument and its
 * nested documents as child nodes. The tri-state Print flag pushes a set value down to all
 * children and pulls a combined value up through Parent, so a parent shows true, false or null
 * (mixed). Filter stores the search text on every node, and IsVisible is computed from it
 * recursively; Path is built from the Parent chain and cached.
 */
using BelneVel.AtomsServices.Interfaces.PrintManager;
using BelneVel.Common.ViewModel;
using BelneVel.Interfaces.PrintManager;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace BelneVel.PrintManager
{
    public class PrintManagerDocument : PropertyChangedNotifier
    {
        #region Fields

        /// <summary>
        /// Null for grouping nodes made with the parameterless constructor; then Title is empty,
        /// PrintHeaderAndFooter and IsAppendix are false, and Document is null.
        /// </summary>
        private IPrintableDocument PrintableDocument;

        private string displayName;

        private FontWeight fontWeight = FontWeights.Normal;

        private BitmapSource icon;

        private string path;

        /// <summary>
        /// Nullable so that null can mean a mix of checked and unchecked children; nodes start
        /// unchecked.
        /// </summary>
        private bool? print = false;

        private FlowDocument document;

        private List<PrintManagerDocument> documents;

        private string filterText;

        #endregion

        #region Constructors

        public PrintManagerDocument()
        {
            documents = new List<PrintManagerDocument>();
        }

        /// <summary>
        /// Recursively wraps every nested printable document, passing the same printOperations down
        /// and this node as Parent, so the whole sub-tree exists as soon as the root is built.
        /// </summary>
        public PrintManagerDocument(IPrintableDocument printableDocument, IPrintOperations printOperations, PrintManagerDocument parent)
        {
            PrintableDocument = printableDocument;

            Documents = new List<PrintManagerDocument>();
            DisplayName = printableDocument.DisplayName;
            Icon = printableDocument.Icon;
            PrintOperations = printOperations;
            Parent = parent;

            if (printableDocument.Documents != null)
            {
                foreach (var nestedPrintableDocument in printableDocument.Documents)
                {
                    Add(new PrintManagerDocument(nestedPrintableDocument, printOperations, this));
                }
            }
        }

        #endregion

        #region Properties

        public IPrintOperations PrintOperations { get; private set; }

        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    FirePropertyChanged("DisplayName");
                }
            }
        }

        public BitmapSource Icon
        {
            get
            {
                return icon;
            }

            set
            {
                if (icon == value)
                {
                    return;
                }
                icon = value;
                FirePropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Computed once on first read and cached, so a later change of DisplayName or Parent is
        /// not reflected. Example: a node "Robot1" under a root "Cell" yields "Cell \ Robot1".
        /// </summary>
        internal string Path
        {
            get
            {
                if (path == null)
                {
                    path = DisplayName;
                    if (Parent == null)
                    {
                        path = DisplayName;
                    }
                    else
                    {
                        path = Parent.Path + " \\ " + DisplayName;
                    }
                }
                return path;
            }
        }

        internal PrintManagerDocument Parent { get; set; }

        public FontWeight FontWeight
        {
            get
            {
                return fontWeight;
            }
            set
            {
                if (fontWeight != value)
                {
                    fontWeight = value;
                    FirePropertyChanged("FontWeight");
                }
            }
        }

        internal string Title
        {
            get
            {
                if (PrintableDocument != null)
                {
                    return PrintableDocument.Title;
                }
                return string.Empty;
            }
        }

        internal bool PrintHeaderAndFooter
        {
            get
            {
                return PrintableDocument != null && PrintableDocument.PrintHeaderAndFooter;
            }
        }

        internal bool IsAppendix
        {
            get
            {
                return PrintableDocument != null && PrintableDocument.IsAppendix;
            }
        }

        internal FlowDocument Document
        {
            get
            {
                // The wrapped FlowDocument is fetched on first access and kept, so later reads
                // return the same instance.
                if (document == null && PrintableDocument != null)
                {
                    document = PrintableDocument.Document;
                }
                return document;
            }
        }

        public bool? Print
        {
            get
            {
                return print;
            }
            set
            {
                // A public set both cascades down to children and updates the parents.
                SetPrint(value, true, true);
            }
        }

        public List<PrintManagerDocument> Documents
        {
            get
            {
                return documents;
            }

            set
            {
                if (documents == value)
                {
                    return;
                }

                documents = value;
                FirePropertyChanged("Documents");
            }
        }

        public string FilterText
        {
            get
            {
                return filterText;
            }
            set
            {
                if (filterText == value)
                {
                    return;
                }
                filterText = value;
                FirePropertyChanged("FilterText");
            }
        }

        /// <summary>
        /// Returns true if this document or one of its children should be seen in the view.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // With no filter every node is visible; otherwise a node stays visible when any
                // descendant matches, so the ancestors of a match remain shown.
                if (string.IsNullOrEmpty(FilterText))
                {
                    return true;
                }

                if (Documents != null)
                {
                    if (Documents.Any(c => c.IsVisible))
                    {
                        return true;
                    }
                }

                // Case-insensitive substring match: filter "rob" matches "Robot1", because
                // "robot1" contains "rob".
                return DisplayName.ToLower().Contains(FilterText.ToLower());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides or displays nodes by a given string.
        /// If the filter text is found in one node the properties "IsVisible" of its children are unaffected,
        /// but the "IsVisible" of it's parents are set to true.
        /// </summary>
        /// <param name="filterText">Hides or displays nodes by this text.</param>
        public void Filter(string filterText)
        {
            FilterText = filterText;
            if (Documents != null)
            {
                foreach (var d in Documents)
                {
                    d.Filter(filterText);
                }
            }
            // Raised after the children have been filtered, so when the parent's IsVisible is
            // re-read, the children already carry the new text.
            FirePropertyChanged("IsVisible");
        }

        internal void Add(PrintManagerDocument document)
        {
            documents.Add(document);
            FirePropertyChanged("Documents");
        }

        internal void Add(IPrintableDocument printableDocument)
        {
            // The document itself is passed as its print operations; a document that does not
            // implement IPrintOperations gives a node whose PrintOperations is null.
            Add(new PrintManagerDocument(printableDocument, printableDocument as IPrintOperations, this));
        }

        /// <summary>
        /// Sets this node's flag and propagates it. A definite value is pushed to all children with
        /// updateParent false, so children do not recompute this node again while it is being set;
        /// a null (mixed) value is never pushed down. With updateParent the parent recomputes its
        /// own state from its children.
        /// </summary>
        private void SetPrint(bool? value, bool updateChildren, bool updateParent)
        {
            if (print == value)
            {
                return;
            }

            print = value;
            if (updateChildren && print.HasValue)
            {
                Documents.ForEach(c => c.SetPrint(print, true, false));
            }

            if (updateParent && Parent != null)
            {
                Parent.VerifyPrintState();
            }

            FirePropertyChanged("Print");
        }

        /// <summary>
        /// Combines the children's flags: all equal gives that value, any difference gives null,
        /// and no children gives null. Example: children true, true gives true; true, false gives
        /// null. The result is then applied with updateChildren false so the children keep their
        /// own values, while the change continues up to the grandparent.
        /// </summary>
        private void VerifyPrintState()
        {
            bool? value = default(bool?);
            for (int i = 0; i < Documents.Count; i++)
            {
                var child = Documents[i].Print;
                if (i == 0)
                {
                    value = child;
                }
                else if (value != child)
                {
                    value = default(bool?);
                    break;
                }
            }

            SetPrint(value, false, true);
        }
        #endregion
    }
}
