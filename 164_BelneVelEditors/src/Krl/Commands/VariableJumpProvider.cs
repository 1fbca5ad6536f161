/*
 * Finds where a variable is declared and opens that location through the editor environment. The
 * search widens in steps: first the enclosing function's symbol table, then the module's
 * declaration list, then the declaration list of every system module or public declaration list in
 * the model. It stops at the first symbol that has a declaration. Identifiers outside any function
 * are not resolved.
 */
using System;
using System.Linq;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Commands
{
	internal class VariableJumpProvider : JumpProviderBase
	{
		private readonly IKrlIdentifier identifier;

		public VariableJumpProvider(JumpData jumpData, IKrlIdentifier identifier)
			: base(jumpData)
		{
			this.identifier = identifier;
		}

		public override void Jump()
		{
			IKrlFunction parentNode = identifier.GetParentNode<IKrlFunction>();
			if (parentNode == null)
			{
				return;
			}
			// The function table is queried with the identifier's own name, while the wider
			// searches use the word at the caret.
			if (parentNode.SymbolTable.TryGetSymbol(identifier.Name, out var symbolTableEntry))
			{
				IKrlIdentifier krlIdentifier = symbolTableEntry.Declarations.FirstOrDefault();
				if (krlIdentifier != null)
				{
					// A found declaration ends the search even when its parent is not an
					// IIdentifierDeclaration, in which case nothing opens.
					JumpToVariableDeclaration(JumpData.Environment, krlIdentifier.Parent as IIdentifierDeclaration, JumpData.Identifier);
					return;
				}
			}
			if (parentNode.Module.DeclarationList.SymbolTable.TryGetSymbol(JumpData.Identifier, out symbolTableEntry))
			{
				IKrlIdentifier moduleIdentifier = symbolTableEntry.Declarations.FirstOrDefault();
				if (moduleIdentifier != null)
				{
					JumpToVariableDeclaration(JumpData.Environment, moduleIdentifier.Parent as IIdentifierDeclaration, JumpData.Identifier);
					return;
				}
			}
			// Modules are scanned in the order GetModules returns them, and the first matching
			// declaration wins.
			foreach (IDeclarationList item in from m in parentNode.Module.Model.GetModules()
				where m.IsSystemModule() || m.DeclarationList.Public
				select m.DeclarationList)
			{
				if (item.SymbolTable.TryGetSymbol(JumpData.Identifier, out symbolTableEntry))
				{
					IKrlIdentifier publicIdentifier = symbolTableEntry.Declarations.FirstOrDefault();
					if (publicIdentifier != null)
					{
						JumpToVariableDeclaration(JumpData.Environment, publicIdentifier.Parent as IIdentifierDeclaration, JumpData.Identifier);
						break;
					}
				}
			}
		}

		/// <summary>
		/// The target is the module's data file for a declaration outside any function and its
		/// source file otherwise; the selection length is the caret word's length.
		/// </summary>
		private static void JumpToVariableDeclaration(IEditorEnvironment environment, IIdentifierDeclaration identifierDeclaration, string wordUnderCaret)
		{
			if (identifierDeclaration == null)
			{
				return;
			}
			string path = identifierDeclaration.GetParentNode<IKrlFunction>() == null ? identifierDeclaration.Module.DatPath : identifierDeclaration.Module.SourcePath;
			if (identifierDeclaration is IVariableDeclaration variableDeclaration)
			{
				// A declaration such as DECL INT a, b, c holds several ids, and only the one
				// matching the word, ignoring case, is opened. For example, the caret word b
				// navigates to b's line and column with length 1.
				foreach (IKrlIdentifier item in variableDeclaration.GetIds())
				{
					if (item.Name.Equals(wordUnderCaret, StringComparison.InvariantCultureIgnoreCase))
					{
						int line = item.Line;
						int column = item.Column;
						environment.Open(path, new NavigationInfo(line, column, wordUnderCaret.Length));
						break;
					}
				}
			}
			else
			{
				// Other declaration kinds navigate to the position of their single identifier.
				environment.Open(path, new NavigationInfo(identifierDeclaration.Identifier.Line, identifierDeclaration.Identifier.Column, wordUnderCaret.Length));
			}
		}
	}
}
