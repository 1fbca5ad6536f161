/*
 * Carries one clipboard entry for a picker list: the stored data object, its one-based position,
 * the full text and a trimmed first-line teaser.
 */
using System.Windows;

namespace BelneVel.EditorsAdapter.Clipboard
{
    public class ClipboardPreviewItem
    {
        #region Properties

        public IDataObject DataObject
        {
            get;
            set;
        }

        public int Number
        {
            get;
            set;
        }

        public string Teaser
        {
            get;
            set;
        }

        public string Text
        {
            get;
            set;
        }

        #endregion Properties
    }
}
