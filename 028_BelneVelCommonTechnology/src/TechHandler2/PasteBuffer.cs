/*
 * Snapshots a selected line range together with stores built from the source and data readers,
 * then puts the selected text on the Windows clipboard. Refresh must run first: it sets the range,
 * clears the cached text and rebuilds the stores. EditedString builds the text from SrcSource on
 * first read and caches it until the next Refresh.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System.Text;
    using System.Windows;

    using BelneVel.Common.ApplicationServices.CodeEdit;
    using BelneVel.Common.Technology.TechHandler2.FileWork;

    internal class PasteBuffer : IPasteBuffer
    {
        private string editedString;

        public TemporaryFileStore DatSource { get; private set; }

        public string EditedString
        {
            get
            {
                if (this.editedString == null)
                {
                    var sb = new StringBuilder();
                    using (new MiniProfiler("GetLineBlock"))
                    {
                        for (int currentLine = this.SrcEditStartLine;
                            currentLine <= this.SrcEditEndLine;
                            currentLine++)
                        {
                            var szLine = this.SrcSource.GetLine(currentLine);
                            sb.AppendLine(szLine);
                        }
                    }
                    this.editedString = sb.ToString();
                }

                return this.editedString;
            }
        }

        public int SrcEditEndLine { get; private set; }

        public int SrcEditStartLine { get; private set; }

        public TemporaryFileStore SrcSource { get; private set; }

        internal void Refresh(
            ICodeRead src,
            ICodeRead dat,
            LineSpan selectionSpan)
        {
            this.SrcEditStartLine = selectionSpan.FirstLine;
            this.SrcEditEndLine = selectionSpan.EndLine;
            // Cleared before the stores are replaced, so EditedString rebuilds from the new source
            // instead of returning the previous selection.
            this.editedString = null;


            using (new MiniProfiler(@"TemporyFileStore"))
            {
                // A null reader leaves its store null. EditedString reads from SrcSource, so
                // Refresh needs a non-null src.
                this.SrcSource = src == null ? null : new TemporaryFileStore(src, false);
                this.DatSource = dat == null ? null : new TemporaryFileStore(dat, true);

            }

            using (new MiniProfiler(@"CopyToClipboard"))
            {
                var copyString = this.EditedString;
                using (new MiniProfiler("CopyToClipBoard"))
                {
                    // WPF's Clipboard.SetText must be called on an STA thread.
                    Clipboard.SetText(copyString);
                } // using - SetClipboard
            }
        }
    }
}
