/*
 * Builds an EnumDeclaration and places it according to the parent. It is added to a
 * DeclarationList or appended to a Function's statements. Inside any other IStatementContainer it
 * is appended with its Parent set, and an invalid-location error is reported. Other parents go to
 * TransformerFallback.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerEnumeration : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var declaration = new EnumDeclaration();
			var declarationContainer = parent as DeclarationList;
			if (declarationContainer != null)
			{
				declarationContainer.Add(declaration);
				return declaration;
			}
			var function = parent as Function;
			if (function != null)
			{
				function.Statements.Add(declaration);
				return declaration;
			}
			var container = parent as IStatementContainer;
			if (container != null)
			{
				declaration.Parent = container.As<KrlElement>();
				container.Statements.Add(declaration);
				// The error spans the full token text, and the column is made one-based
				// (CharPositionInLine + 1); the declaration still stays in the model.
				var message = new Message(File, Resources.InvalidDeclarationLocation, tree.Line, tree.CharPositionInLine + 1, tree.Text.Length);
				ErrorStrategy.ReportError(ErrorSource.Transformer, File, message);
				return declaration;
			}

			return TransformerFallback<EnumDeclaration>(tree, parent);
		}
	}
}
