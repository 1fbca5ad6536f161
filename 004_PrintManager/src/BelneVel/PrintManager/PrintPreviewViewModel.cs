/*
 * Read-only model for the preview dialog. It holds the fixed document sequence to show and the
 * print manager's resource accessor, and keeps no reference to the manager itself.
 */
using BelneVel.Common.ResourceAccess;
using System.Windows.Documents;

namespace BelneVel.PrintManager
{
    public class PrintPreviewViewModel
    {
        private readonly IIndexedResourceAccessor resources;
        private readonly FixedDocumentSequence document;
        public IIndexedResourceAccessor Resources => resources;

        public FixedDocumentSequence Document => document;

        internal PrintPreviewViewModel(FixedDocumentSequence document, PrintManagerComponent printManager)
        {
            this.document = document;
            resources = printManager.Resources;
        }
    }
}
