/*
 * An activation macro that shows variable completion for the function under the caret. If a type
 * name was passed through Parameter beforehand, only variables whose declared type name equals it
 * are offered.
 */
using System;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.CompletionData;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Common.Snippets.Macros
{
	using Common = BelneVel.Editors.Common;
	public class SuggestVariableMacro : IActivationMacro, IMacroParameters
	{
		private string type;

		#region Implementation of IActivationMacro

		/// <summary>
		/// Returns silently in these cases: no completion service, no KrlEditor or model manager,
		/// no SourceFileCompletionDataProvider, no module, or a caret line outside any function.
		/// The first matching provider is used.
		/// </summary>
		public void Execute(TextArea textArea, IActiveElement activeElement)
		{
			ICodeCompletion codeCompletion = textArea.GetService(typeof(ICodeCompletion)) as ICodeCompletion;
			if (codeCompletion == null) {
				return;
			}

			KrlEditor krlEditor = textArea.GetService(typeof(TextEditor)) as KrlEditor;
			if (krlEditor != null && krlEditor.KrlModelManager != null) {
				var providers = krlEditor.CompletionDataProviders.OfType<SourceFileCompletionDataProvider>();
				SourceFileCompletionDataProvider provider = providers.FirstOrDefault();
				if (provider == null)
				{
					return;
				}

				var krlModule = krlEditor.KrlModelManager.GetModule(krlEditor.FilePath);
				if (krlModule != null) {
					var curFunction = krlModule.SourceFile.GetFunction(textArea.Caret.Line);
					if (curFunction == null) {
						return;
					}
					// A null or empty type selects the unfiltered overload. ToList keeps the
					// flagged items the same objects that Show receives.
					var completionDatas = string.IsNullOrEmpty(type) ? provider.GetVariableCompletionData(curFunction, SearchScope.Name).ToList() : provider.GetVariableCompletionData(curFunction, SearchScope.Name, FilterFunction).ToList();
					foreach (Common.CodeCompletion.CompletionData completionData in completionDatas.OfType<Common.CodeCompletion.CompletionData>()) {
						completionData.AllwaysReplaceWordBevoreCaret = true;
					}
					// OfType drops any item that is not an AvalonEdit ICompletionData.
					codeCompletion.Show(completionDatas.OfType<ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData>());
				}
			}
		}

		#endregion

		/// <summary>
		/// Only the first parameter is kept. An empty array leaves type null, so no filter is
		/// applied. A null array makes FirstOrDefault throw.
		/// </summary>
		public void Parameter(string[] parameters)
		{
			type = parameters.FirstOrDefault();
		}

		/// <summary>
		/// Declarations without a data type, or whose Type is null, are excluded. Equals compares
		/// the strings exactly, so a type parameter of INT matches a type named INT but not int.
		/// </summary>
		private bool FilterFunction(IIdentifierDeclaration declaration)
		{
			var dataType = declaration as Krl2.Contracts.IKrlDeclarationWithDataType;
			if (dataType == null || dataType.Type == null) {
				return false;
			}
			return Equals(dataType.Type.GetName(), type);
		}
	}
}
