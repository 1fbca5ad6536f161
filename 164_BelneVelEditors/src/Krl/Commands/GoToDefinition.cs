/*
 * Defines the F12 go-to-definition routed command for KRL editors. CanGoToDefinition enables it
 * only when the sender resolves to a text area whose editor is a KrlEditor with an environment and
 * a model manager. Execution gathers the word and the node at the caret into a JumpData, picks a
 * jump provider by the node's kind, and runs it. Any exception the provider throws is logged
 * instead of propagating.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.Commands
{
	using Resources = BelneVel.Editors.Properties.Resources;
	public static class GoToDefinition
	{
		/// <summary>
		/// Bound to F12 and owned by LandaliaTextEditor; the display text comes from resources.
		/// </summary>
		private static readonly RoutedUICommand GoToDefinitionCommand = new RoutedUICommand(Resources.GoToDefinition, "GoToDefinition", typeof(LandaliaTextEditor), new InputGestureCollection { new KeyGesture(Key.F12) });

		public static RoutedCommand Command => GoToDefinitionCommand;

		public static void CanGoToDefinition(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanGoToDefinition(sender);
		}

		/// <summary>
		/// The editor environment and the IKrlModelManager service must both be present, as
		/// GetJumpData needs both later; any unrecognized sender gives false.
		/// </summary>
		public static bool CanGoToDefinition(object sender)
		{
			TextArea textArea = GetTextArea(sender);
			if (textArea == null)
			{
				return false;
			}
			if (textArea.GetService(typeof(TextEditor)) is KrlEditor krlEditor && krlEditor.EditorEnvironment != null && textArea.GetService(typeof(IKrlModelManager)) != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike CanGoToDefinition, only a TextArea sender is acted on here; a TextEditor or
		/// TextView sender does nothing.
		/// </summary>
		public static void GoToDefinitionExecute(object sender, ExecutedRoutedEventArgs e)
		{
			if (sender is TextArea textArea && textArea.GetService(typeof(TextEditor)) is KrlEditor krlEditor)
			{
				JumpToCurrentWord(krlEditor);
			}
		}

		/// <summary>
		/// Normalizes the three sender forms the command can arrive through: a TextArea itself, a
		/// TextEditor's area, or a TextView whose services hold a TextEditor; anything else gives
		/// null.
		/// </summary>
		private static TextArea GetTextArea(object sender)
		{
			if (sender is TextArea result)
			{
				return result;
			}
			if (sender is TextEditor textEditor)
			{
				return textEditor.TextArea;
			}
			if (sender is TextView textView && textView.Services.GetService(typeof(TextEditor)) is TextEditor textEditor2)
			{
				return textEditor2.TextArea;
			}
			return null;
		}

		private static void JumpToCurrentWord(KrlEditor krlEditor)
		{
			JumpData jumpData = GetJumpData(krlEditor);
			if (jumpData == null)
			{
				return;
			}
			IJumpProvider jumpProvider = GetJumpProvider(jumpData);
			if (jumpProvider == null)
			{
				return;
			}
			// Exceptions from a provider are logged by message only, so a failing provider does
			// not escape the command handler.
			try
			{
				jumpProvider.Jump();
			}
			catch (Exception ex)
			{
				TraceLog.Error(ex.Message);
			}
		}

		/// <summary>
		/// Returns null at the first missing piece: an empty word, no model manager, no
		/// environment, a missing or not yet loaded model, no module for the file, or no node at
		/// the caret.
		/// </summary>
		private static JumpData GetJumpData(KrlEditor krlEditor)
		{
			string wordUnderMouse = krlEditor.CurrentWord;
			if (string.IsNullOrEmpty(wordUnderMouse))
			{
				return null;
			}
			IKrlModelManager service = krlEditor.GetService<IKrlModelManager>();
			if (service == null)
			{
				return null;
			}
			IEditorEnvironment editorEnvironment = krlEditor.EditorEnvironment;
			if (editorEnvironment == null)
			{
				return null;
			}
			ILazyLoadingModel model = service.GetModel(krlEditor.FilePath);
			if (model == null || !model.IsLoaded)
			{
				return null;
			}
			IKrlModule module = model.GetModule(krlEditor.FilePath, false);
			if (module == null)
			{
				return null;
			}
			// A .dat path is resolved against the module's data file and any other path against
			// its source file; the node is looked up at the caret's line and column.
			IKrlFile krlFile = (krlEditor.FilePath.IsDatFile() ? module.DatFile : module.SourceFile);
			IKrlNode krlNode = krlFile?.GetElementAt(krlEditor.TextArea.Caret.Line, krlEditor.TextArea.Caret.Column);
			if (krlNode == null)
			{
				return null;
			}
			return new JumpData
			{
				Identifier = wordUnderMouse,
				KrlFile = krlFile,
				Module = module,
				CurrentNode = krlNode,
				Environment = editorEnvironment
			};
		}

		/// <summary>
		/// Chooses a provider by the node's kind, tested in this order: identifier, custom type,
		/// enum constant, array, aggregate constant, identifier reference. Any other node gets no
		/// provider. Enum constant, array and aggregate nodes jump to their custom type with
		/// GoToMember set, and return null when the type is not custom.
		/// </summary>
		private static IJumpProvider GetJumpProvider(JumpData jumpData)
		{
			if (jumpData?.CurrentNode == null)
			{
				return null;
			}
			if (jumpData.CurrentNode is IKrlIdentifier identifier)
			{
				return GetJumpProvider(jumpData, identifier);
			}
			if (jumpData.CurrentNode is CustomDataType type)
			{
				return new TypeJumper(jumpData, type);
			}
			if (jumpData.CurrentNode is IKrlConstantEnum krlConstantEnum)
			{
				if (krlConstantEnum.GetDataType() is CustomDataType type2)
				{
					return new TypeJumper(jumpData, type2)
					{
						GoToMember = true
					};
				}
				return null;
			}
			if (jumpData.CurrentNode is ArrayOf arrayOf)
			{
				if (arrayOf.ElementType is CustomDataType type3)
				{
					return new TypeJumper(jumpData, type3)
					{
						GoToMember = true
					};
				}
				return null;
			}
			if (jumpData.CurrentNode is IKrlConstantAggregate krlConstantAggregate)
			{
				if (krlConstantAggregate.GetDataType() is CustomDataType type4)
				{
					return new TypeJumper(jumpData, type4)
					{
						GoToMember = true
					};
				}
				return null;
			}
			// Consider a reference with a member path such as a.b. A word matching the root a
			// jumps to the variable, while a word matching b jumps to the reference's known custom
			// type with GoToMember set. References inside an aggregate component get no provider.
			// In all other cases the root variable is the fallback.
			if (jumpData.CurrentNode is IKrlIdentifierReference krlIdentifierReference)
			{
				if (krlIdentifierReference.Parent is IKrlAggregateComponent)
				{
					return null;
				}
				if (krlIdentifierReference.Path.Count > 0)
				{
					// Comparisons ignore case under the invariant culture, so POS and pos both
					// match.
					if (krlIdentifierReference.Identifier.Name.Equals(jumpData.Identifier, StringComparison.InvariantCultureIgnoreCase))
					{
						return new VariableJumpProvider(jumpData, krlIdentifierReference.Identifier);
					}
					if (krlIdentifierReference.Path.FirstOrDefault((IKrlMemberPath p) => p.Name.Equals(jumpData.Identifier, StringComparison.InvariantCultureIgnoreCase)) != null)
					{
						if (krlIdentifierReference.GetDataType() is CustomDataType type5 && !type5.IsUnknown())
						{
							return new TypeJumper(jumpData, type5)
							{
								GoToMember = true
							};
						}
						return null;
					}
				}
				return new VariableJumpProvider(jumpData, krlIdentifierReference.Identifier);
			}
			return null;
		}

		/// <summary>
		/// A bare identifier is routed by its parent: a call goes to the function provider, a
		/// custom type to the type jumper, and a GOTO to the goto jumper; any other parent gives
		/// null.
		/// </summary>
		private static IJumpProvider GetJumpProvider(JumpData jumpData, IKrlIdentifier identifier)
		{
			if (identifier.Parent is IKrlCall call)
			{
				return new FunctionJumpProvider(jumpData, call);
			}
			if (identifier.Parent is CustomDataType type)
			{
				return new TypeJumper(jumpData, type);
			}
			if (identifier.Parent is IKrlGoto @goto)
			{
				return new GotoJumper(jumpData, @goto);
			}
			return null;
		}
	}
}
