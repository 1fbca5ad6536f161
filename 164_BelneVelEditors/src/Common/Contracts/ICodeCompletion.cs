/*
 * Contract that displays a given sequence of AvalonEdit completion entries.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.CodeCompletion;

namespace BelneVel.Editors.Common.Contracts
{
    public interface ICodeCompletion
    {
        void Show(IEnumerable<ICompletionData> data);
    }
}
