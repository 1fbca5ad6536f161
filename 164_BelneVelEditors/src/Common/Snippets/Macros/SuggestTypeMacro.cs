/*
 * A snippet activation macro that opens code completion listing data type names. When the text
 * area belongs to a KrlEditor whose model manager has a module for the current file, it offers the
 * base types, the module's struc and enum types, and global types not already declared there.
 * Otherwise it offers every base type.
 */
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.CompletionData;
using BelneVel.Krl2.ObjectModel;
using ICSharpCode.AvalonEdit.CodeCompletion;

namespace BelneVel.Editors.Common.Snippets.Macros
{
	using Common = BelneVel.Editors.Common;
	public class SuggestTypeMacro : IActivationMacro
	{
		#region Implementation of IActivationMacro

		/// <summary>
		/// Without a code completion service nothing is shown.
		/// </summary>
		public void Execute(TextArea textArea, IActiveElement activeElement)
		{
			ICodeCompletion codeCompletion = textArea.GetService(typeof (ICodeCompletion)) as ICodeCompletion;
			if (codeCompletion == null) {
				return;
			}

			List<ICompletionData> completionDatas = new List<ICompletionData>();
			KrlEditor krlEditor = textArea.GetService(typeof (TextEditor)) as KrlEditor;
			if (krlEditor != null  && krlEditor.KrlModelManager != null) {
				var krlModule = krlEditor.KrlModelManager.GetModule(krlEditor.FilePath);
				if (krlModule != null) {
					// ToList runs the iterator once, so the flags below are set on the same
					// objects that Show receives. Enumerating the lazy sequence again would create
					// fresh, unflagged items. Only items of the Common CompletionData type are
					// flagged, and any others are shown unchanged.
					completionDatas = ProvideTypeCompletionData(krlModule).ToList();
					foreach (Common.CodeCompletion.CompletionData completionData in completionDatas.OfType<Common.CodeCompletion.CompletionData>()) {
						completionData.AllwaysReplaceWordBevoreCaret = true;
					}
					codeCompletion.Show(completionDatas);
					return;
				}
			}

			// This fallback keeps DataType.None and Unknown, which the module path filters out,
			// and its items are not flagged.
			completionDatas.AddRange(BaseDataType.GetAll().Select(baseType => new BaseDataTypeCompletionData(baseType)));
			codeCompletion.Show(completionDatas);
		}

		#endregion

		/// <summary>
		/// An iterator that yields in three passes: base types, local declarations, then global
		/// types. typeCache records local names so that a global type with the same Name is
		/// skipped. For a local struc named X, a global X is not listed a second time.
		/// </summary>
		private IEnumerable<ICompletionData> ProvideTypeCompletionData(Krl2.Contracts.IKrlModule module)
		{
			var typeCache = new HashSet<string>();
			foreach (var baseDataType in BaseDataType.GetAll()) {
				if (!BelneVel.Krl2.ObjectModel.DataType.None.Equals(baseDataType) && !BelneVel.Krl2.ObjectModel.DataType.Unknown.Equals(baseDataType))
				{
					yield return new BaseDataTypeCompletionData(baseDataType);
				}
			}

			foreach (BelneVel.Krl2.Contracts.IKrlDeclaration contract in module.DeclarationList) {
				BelneVel.Krl2.Contracts.IKrlStrucDeclaration krlStrucDeclaration = contract as BelneVel.Krl2.Contracts.IKrlStrucDeclaration;
				BelneVel.Krl2.ObjectModel.CustomDataType customDataType;
				if (krlStrucDeclaration != null)
				{
					customDataType = krlStrucDeclaration.Type as BelneVel.Krl2.ObjectModel.CustomDataType;
					if (customDataType != null)
					{
						// Struc entries are recorded under the declaration's Name, while enum
						// entries below use the type's Name.
						typeCache.Add(krlStrucDeclaration.Name);
						yield return new CustomTypeCompletionData(customDataType);
					}
				}
				BelneVel.Krl2.Contracts.IKrlEnumDeclaration krlEnumDeclaration = contract as BelneVel.Krl2.Contracts.IKrlEnumDeclaration;
				if (krlEnumDeclaration != null) {
					var enumDataType = krlEnumDeclaration.Type as BelneVel.Krl2.ObjectModel.CustomDataType;
					if (enumDataType != null) {
						typeCache.Add(enumDataType.Name);
						yield return new CustomTypeCompletionData(enumDataType);
					}
				}
			}

			foreach (BelneVel.Krl2.ObjectModel.CustomDataType globalType in CompatibilityExtensions.GetGlobalTypes(module.Model))
			{
				if (!typeCache.Contains(globalType.Name))
				{
					yield return new CustomTypeCompletionData(globalType);
				}
			}
		}
	}
}
