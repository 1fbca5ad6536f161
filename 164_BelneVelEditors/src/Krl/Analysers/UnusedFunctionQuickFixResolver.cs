/*
 * Offers and applies the fix that deletes a function reported by the "UnusedFunction" or
 * "UnusedProgram" analysers. The single Remove resolution is ranked by where the caret is.
 * Applying it removes the function's lines, from its start line through its end line, in the
 * module's source file.
 */
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;

namespace BelneVel.Editors.Krl.Analysers
{
	using Resources = BelneVel.Editors.Properties.Resources;
	[AnalyserId("UnusedFunction", "UnusedProgram")]
	public class UnusedFunctionQuickFixResolver : QuickFixResolverBase
	{
		public UnusedFunctionQuickFixResolver(IRefactoringManager refactoringManager)
			: base(refactoringManager)
		{
		}

		public override IList<Resolution> ProvideResolutions(AnalyserResult result)
		{
			if (!result.TryGetNode(out IKrlFunction function))
				return Array.Empty<Resolution>();

			var resolution = new Resolution(this, "Remove", result, Resources.RemoveUnusedFunction, ComputePriority(function));
			return new Resolution[] { resolution };
		}

		private int ComputePriority(IKrlFunction function)
		{
			// The caret counts as over the name when it is on the function's line and within the
			// name's columns, with both ends inclusive. For example, with Id columns 5 to 10,
			// columns 5 and 10 match but 11 does not.
			bool IsOverFunctionName(int line, int column)
			{
				if (function.Line != line)
					return false;
				if (column < function.Id.Column)
					return false;
				return !(column > function.Id.EndColumn);
			}

			var context = RefactoringManager.CurrentContext<IKrlContext>();
			if (IsOverFunctionName(context.Line, context.Column))
				return Resolution.DefaultPriority + 10;
			// A caret on the function's closing line gets the default priority.
			if (function.End.Line == context.Line)
				return Resolution.DefaultPriority;
			// Anywhere else, the fix ranks ten below the default context action priority.
			return ContextAction.DefaultPriority - 10;
		}

		public override bool Solve(Resolution resolution)
		{
			return resolution.Id == "Remove" && Remove(resolution);
		}

		private bool Remove(Resolution resolution)
		{
			// A result without a function node leaves the source untouched and reports failure.
			if (!(resolution.Result.GetNode<IKrlFunction>() is IKrlFunction function))
				return false;

			var change = new RemoveLinesChange(function.Module.SourcePath, function.Line, function.End.Line);
			RefactoringManager.MakeChange(change);
			return true;
		}
	}
}
