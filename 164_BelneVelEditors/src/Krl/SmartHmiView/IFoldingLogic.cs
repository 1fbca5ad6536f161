/*
 * Builds folding descriptions for a text document and returns the offset of the first error
 * through an out parameter.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Krl.SmartHmiView
{
    internal interface IFoldingLogic
    {
        IList<FoldingDescription> CreateFoldingDescriptions(TextDocument document, out int firstErrorOffset);
    }
}
