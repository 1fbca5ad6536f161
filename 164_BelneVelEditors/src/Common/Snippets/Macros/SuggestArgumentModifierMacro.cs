/*
 * Opens the code completion list offering "IN" and "OUT" when the macro is activated.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Common.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    public class SuggestArgumentModifierMacro : IActivationMacro
    {
        #region Methods (2) 

        // Public Methods (2) 

        /// <summary>
        /// Zeigt Vorschläge für "IN" und "OUT" an.
        /// </summary>
        /// <param name="textArea"><see cref="TextArea"/></param>
        /// <param name="activeElement"><see cref="IActiveElement"/></param>
        public void Execute(TextArea textArea, IActiveElement activeElement)
        {
            // Without a code completion service on the text area, the macro does nothing and
            // reports no error.
            if (!(textArea.GetService(typeof(ICodeCompletion)) is ICodeCompletion codeCompletion))
            {
                return;
            }

            var list = new List<ICompletionData> { new SimpleCompletionData("IN"), new SimpleCompletionData("OUT") };
            // Only entries of type CodeCompletion.CompletionData have
            // AllwaysReplaceWordBevoreCaret; the flag is set on each of them, and other entries
            // are shown unchanged.
            foreach (CodeCompletion.CompletionData completionData in list.OfType<CodeCompletion.CompletionData>())
            {
                completionData.AllwaysReplaceWordBevoreCaret = true;
            }
            codeCompletion.Show(list);
        }

        public void OnDeactivated(TextArea textArea)
        {            
        }

        #endregion Methods
    }
}
