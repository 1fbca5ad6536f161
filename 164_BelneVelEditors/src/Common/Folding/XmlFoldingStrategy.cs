using System.Collections.Generic;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.Common.Folding
{
    /// <summary>
    /// Folds each XML element that spans more than one line; the first offset where the XML is not
    /// well formed is reported as the error offset.
    /// </summary>
    public class XmlFoldingStrategy : LandaliaFoldingStrategy
    {
        private readonly ICSharpCode.AvalonEdit.Folding.XmlFoldingStrategy elements = new ICSharpCode.AvalonEdit.Folding.XmlFoldingStrategy();

        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            return this.elements.CreateNewFoldings(document, out firstErrorOffset);
        }
    }
}
