/*
 * Shows a completion list of the enum-typed variables visible in the function under the caret. It
 * needs a chain of editor services: the completion service, a KrlEditor with a model manager, its
 * source-file completion provider, the parsed module of the current file and the function at the
 * caret line. If any of these is missing, it returns silently and shows nothing.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.CompletionData;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Common.Snippets.Macros
{    
    /// <summary>
    /// Stellt Vorschläge für Enum-Variablen bereit.
    /// </summary>
    public class SuggestEnumVariableMacro : IActivationMacro
    {
        #region Methods (2) 

        // Public Methods (1) 

        /// <summary>
        /// Zeigt Vorschläge für Enum-Variablen an.
        /// </summary>
        /// <param name="textArea">Der <see cref="TextArea"/>.</param>
        /// <param name="activeElement">Das <see cref="IActiveElement"/>.</param>
        public void Execute(TextArea textArea, IActiveElement activeElement)
        {
            var codeCompletion = textArea.GetService(typeof(ICodeCompletion)) as ICodeCompletion;
            if (codeCompletion == null)
            {
                return;
            }

            // Only a KrlEditor served under the TextEditor service type supplies the model manager
            // and completion providers used below.
            if (!(textArea.GetService(typeof(TextEditor)) is KrlEditor textEditor))
            {
                return;
            }

            if (textEditor.KrlModelManager == null)
            {
                return;
            }

            SourceFileCompletionDataProvider sourceFileCompletionDataProvider = textEditor.CompletionDataProviders.OfType<SourceFileCompletionDataProvider>().FirstOrDefault();
            if (sourceFileCompletionDataProvider == null)
            {
                return;
            }

            IKrlModule krlModule = textEditor.KrlModelManager.GetModule(textEditor.FilePath);
            if (krlModule == null)
            {
                return;
            }

            // With the caret outside any function, no list is shown.
            IKrlFunction function = krlModule.SourceFile.GetFunction(textArea.Caret.Line);
            if (function == null)
                return;

            // SearchScope.Current and FilterFunction narrow the provider's variables to enum-typed
            // declarations. ToList materialises them once because the list is enumerated twice
            // below.
            List<VariableCompletionData> varList = sourceFileCompletionDataProvider.GetVariableCompletionData(function, SearchScope.Current, FilterFunction).ToList();
            foreach (CodeCompletion.CompletionData completionData in varList.OfType<CodeCompletion.CompletionData>())
            {
                completionData.AllwaysReplaceWordBevoreCaret = true;
            }
            codeCompletion.Show(varList.OfType<ICompletionData>());
        }

        // Private Methods (1) 

        private bool FilterFunction(IIdentifierDeclaration declaration)
        {
            // A declaration without a data type, or with a type that is not IKrlCustomDataType,
            // yields null here and is excluded.
            var dataType = (declaration as IKrlDeclarationWithDataType)?.Type as IKrlCustomDataType;
            return dataType != null && dataType.IsEnum();
        }

        #endregion Methods
    }
}
