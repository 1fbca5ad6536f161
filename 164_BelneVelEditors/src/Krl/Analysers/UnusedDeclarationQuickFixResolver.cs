/*
 * Offers and applies quick fixes for results from the "UnusedId" analyser. ProvideResolutions
 * builds a Remove entry with scoped child entries, plus a Comment entry, and Solve later
 * dispatches on the Id of the entry the user picked. Each fix is expressed as line-level changes
 * (remove, replace, insert, comment) handed to the refactoring manager. A declaration with several
 * identifiers is rebuilt through StatementBuilder without the unused names. Batch fixes group
 * results by line, so each declaration line gets at most one change.
 */
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Editors.Krl.Analysers
{
	using Resources = BelneVel.Editors.Properties.Resources;
	[AnalyserId("UnusedId")]
	public class UnusedDeclarationQuickFixResolver : QuickFixResolverBase
	{
		public UnusedDeclarationQuickFixResolver(IRefactoringManager refactoringManager)
			: base(refactoringManager)
		{
		}


		public override IList<Resolution> ProvideResolutions(AnalyserResult result)
		{
			var identifier = result.GetNode<IKrlIdentifier>();
			var idName = identifier?.Name;
			// Nothing is offered when the result has no identifier node or its name is blank.
			if (string.IsNullOrWhiteSpace(idName))
				return Array.Empty<Resolution>();

			var resolutions = new List<Resolution>(2);

			var removeResolution = new Resolution(this, "Remove", result, string.Format(Resources.RemoveDeclaration, idName));
			// The per-function cleanup is offered only for src or sub files and the full cleanup
			// only for dat files. The per-file removal is added in every case.
			if (result.Path.IsSrcOrSubFile())
			{
				removeResolution.ChildResolutions.Add(new Resolution(this, "RemoveInFunction", result, Resources.RemoveDeclarationsInFuntion));
			}
			removeResolution.ChildResolutions.Add(new Resolution(this, "RemoveInFile", result, Resources.RemoveDeclarationsInFile));
			if (result.Path.IsDatFile())
			{
				removeResolution.ChildResolutions.Add(new Resolution(this, "FullCleanUp", result, Resources.PerformFullFileCleanup));
			}

			resolutions.Add(removeResolution);

			resolutions.Add(new Resolution(this, "Comment", result, string.Format(Resources.CommentDeclaration, idName)));

			return resolutions;
		}

		public override bool Solve(Resolution resolution)
		{
			// Remove and Comment work on the single result, while the child entries pass the
			// result on to drive batch changes. An unknown Id returns false.
			switch (resolution.Id)
			{
				case "Remove":
					return Remove(resolution);
				case "RemoveInFunction":
					return RemoveInFunction(resolution.Result);
				case "RemoveInFile":
					return RemoveInFile(resolution.Result);
				case "FullCleanUp":
					return FullCleanUp(resolution.Result);
				case "Comment":
					return CommentDeclaration(resolution);
			}

			return false;
		}

		private static string ComputeNewText(IVariableDeclaration declaration, IKrlIdentifier id)
		{
			var newDeclaration = StatementBuilder.CreateVariableDeclaration().FromTemplate(declaration)
														.RemoveIdentifier(id.Name)
														.Build();
			return newDeclaration.ToKrl();
		}

		/// <summary>
		/// A result may point at the identifier itself or at the whole declaration. Any other node
		/// yields null.
		/// </summary>
		private static IVariableDeclaration GetVariableDeclaration(AnalyserResult result)
		{
			switch (result.Node)
			{
				case IKrlIdentifier identifier:
					return identifier.Parent as IVariableDeclaration;
				case IVariableDeclaration declaration:
					return declaration;
			}
			return null;
		}

		private bool CommentDeclaration(Resolution resolution)
		{
			var variableDeclaration = GetVariableDeclaration(resolution.Result);
			// A declaration naming several identifiers can't be commented out as a whole line, so
			// it is split. The line is replaced by the declaration without the target, and a
			// comment line holding a declaration of only the target is inserted at the same line.
			// The target comes from the result's "Id" user data, and without it nothing changes.
			if (variableDeclaration != null && variableDeclaration.IdentifierCount > 1)
			{
				if (!resolution.Result.Userdata.ContainsKey("Id"))
					return false;

				var id = (IKrlIdentifier)resolution.Result.Userdata["Id"];
				var newDeclaration = StatementBuilder.CreateVariableDeclaration().FromTemplate(variableDeclaration)
														.RemoveIdentifier(id.Name)
														.Build();
				var commentDeclaration = StatementBuilder.CreateVariableDeclaration().FromTemplate(variableDeclaration)
														.KeepOnlyIdentifier(id.Name)
														.Build();
				var comment = "; " + commentDeclaration.ToKrl();
				var newText = newDeclaration.ToKrl();
				var removeChange = new ReplaceLineChange(resolution.Result.Path,
														resolution.Result.Line, newText);
				var insertChange = new InsertLineChange(resolution.Result.Path, resolution.Result.Line,
					comment);
				RefactoringManager.MakeChanges(new List<ChangeBase>() { removeChange, insertChange });
				return true;
			}

			// Any other identifier declaration, including variable and signal declarations with
			// one identifier, has its whole line commented out.
			var declaration = GetDeclaration(resolution);
			if (declaration != null)
			{
				var change = new CommentChange(resolution.Result.Path, resolution.Result.Line);
				RefactoringManager.MakeChange(change);
				return true;
			}

			return false;
		}

		private IKrlSignalDeclaration GetSignalDeclaration(Resolution resolution)
		{
			switch (resolution.Result.Node)
			{
				case IKrlIdentifier identifier:
					return identifier.Parent as IKrlSignalDeclaration;
				case IKrlSignalDeclaration declaration:
					return declaration;
			}
			return null;
		}

		private IIdentifierDeclaration GetDeclaration(Resolution resolution)
		{
			switch (resolution.Result.Node)
			{
				case IKrlIdentifier identifier:
					return identifier.Parent as IIdentifierDeclaration;
				case IIdentifierDeclaration declaration:
					return declaration;
			}
			return null;
		}

		private bool Remove(Resolution resolution)
		{
			// Only results that point at an identifier can be removed this way.
			if (!(resolution.Result.Node is IKrlIdentifier identifier))
				return false;
			var variableDeclaration = GetVariableDeclaration(resolution.Result);
			if (variableDeclaration != null)
			{
				// A sole identifier takes the whole line with it, together with any usage lines
				// listed in the result's user data. With several identifiers, only the name is cut
				// out of the line.
				if (variableDeclaration.IdentifierCount == 1)
				{
					RemoveDeclaration(resolution);
					return true;
				}

				if (variableDeclaration.IdentifierCount > 1)
				{
					var newText = ComputeNewText(variableDeclaration, identifier);
					var change = new ReplaceLineChange(resolution.Result.Path, resolution.Result.Line, newText);
					RefactoringManager.MakeChange(change);
					return true;
				}
			}

			// A signal declaration is removed as one whole line.
			if (GetSignalDeclaration(resolution) != null)
			{
				var change = new RemoveLinesChange(resolution.Result.Path, resolution.Result.Line, resolution.Result.Line);
				RefactoringManager.MakeChange(change);
				return true;
			}

			if (variableDeclaration != null)
			{
				var change = new RemoveLinesChange(resolution.Result.Path, resolution.Result.Line, resolution.Result.Line);
				RefactoringManager.MakeChange(change);
				return true;
			}
			return false;
		}

		private bool RemoveInFunction(AnalyserResult result)
		{
			// Grouping by line gathers every unused name on one declaration line, so each line
			// yields at most one change rather than one per name.
			var changes = result.GetResultsForFunction().GroupBy(r => r.Line).SelectMany(ComputeChanges).ToArray();
			RefactoringManager.MakeChanges(changes, true);
			return true;
		}

		private bool RemoveInFile(AnalyserResult result)
		{
			var changes = result.GetResults(result.Id).GroupBy(r => r.Line).SelectMany(ComputeChanges).ToArray();
			RefactoringManager.MakeChanges(changes, true);
			return true;
		}

		private bool FullCleanUp(AnalyserResult result)
		{
			var changes = result.GetResults(result.Id).GroupBy(r => r.Line).SelectMany(ComputeChanges).ToList();
			// Besides the per-line removals, blank comment parts and uncommented empty lines are
			// removed. This happens only when the declaration list's parent is the file itself.
			var declarationList = result.GetNode<IKrlNode>()?.GetParentNode<IDeclarationList>();
			if (declarationList?.Parent is IKrlFile file)
			{
				changes.AddRange(ComputeLinesToRemove(file));
			}

			RefactoringManager.MakeChanges(changes, true);
			return true;
		}

		/// <summary>
		/// Walks the top-level file parts. Each comment part with blank text yields a removal of
		/// its line, and each declaration list adds its empty lines that carry no comment.
		/// </summary>
		public IEnumerable<ChangeBase> ComputeLinesToRemove(IKrlFile file)
		{
			foreach (var filePart in file)
			{
				if (filePart is IFilePartComment comment && string.IsNullOrWhiteSpace(comment.Comment))
				{
					var line = comment.Line;
					yield return new RemoveLinesChange(comment.GetPath(), line, line);
				}
				if (filePart is IDeclarationList declarationList)
				{
					foreach (var change in ComputeLinesToRemove(declarationList))
					{
						yield return change;
					}
				}
			}
		}

		private IEnumerable<ChangeBase> ComputeChanges(IEnumerable<AnalyserResult> results)
		{
			var localResults = results.ToArray();
			// A group whose first result isn't a variable declaration, such as a signal, produces
			// no change. The first result's declaration stands for the whole line.
			if (localResults.Length > 0 && GetVariableDeclaration(localResults[0]) is IVariableDeclaration variableDeclaration)
			{
				return ComputeChanges(localResults, variableDeclaration);
			}
			return Enumerable.Empty<ChangeBase>();
		}

		private static IEnumerable<ChangeBase> ComputeLinesToRemove(IDeclarationList declarationList)
		{
			foreach (var emptyLine in declarationList.OfType<IKrlEmptyLine>())
			{
				if (string.IsNullOrWhiteSpace(emptyLine.Comment))
				{
					var line = emptyLine.Line;
					yield return new RemoveLinesChange(declarationList.GetPath(), line, line);
				}
			}
		}

		private IEnumerable<ChangeBase> ComputeChanges(AnalyserResult[] resultsToRemove, IVariableDeclaration variableDeclaration)
		{
			var names = resultsToRemove.Select(x => x.GetNode<IKrlIdentifier>()?.Name).ToArray();
			// For example, a line declaring three identifiers with two results has those two names
			// removed and the line rewritten. With three results, the whole line goes.
			if (variableDeclaration.IdentifierCount == names.Length)
			{
				yield return new RemoveLinesChange(variableDeclaration.GetPath(), variableDeclaration.Line, variableDeclaration.Line);
				yield break;
			}

			var declarationBuilder = StatementBuilder.CreateVariableDeclaration().FromTemplate(variableDeclaration);
			foreach (var idToRemove in names)
			{
				declarationBuilder.RemoveIdentifier(idToRemove);
			}
			var newDeclaration = declarationBuilder.Build();

			yield return new ReplaceLineChange(variableDeclaration.GetPath(), variableDeclaration.Line, newDeclaration.ToKrl());
		}

		private void RemoveDeclaration(Resolution resolution)
		{
			// The path comes from the current refactoring context, not from the result.
			var path = RefactoringManager.CurrentContext<IRefactoringContext>().Path;
			var changes = new List<ChangeBase>
			{
				  new RemoveLinesChange(path, resolution.Result.Line, resolution.Result.Line)
			};
			if (resolution.Result.Userdata.ContainsKey("UsagesToRemove"))
			{
				// "UsagesToRemove" holds line numbers. Each one that differs from the
				// declaration's line adds a one-line removal, and a value of any other type is
				// ignored.
				var usages = resolution.Result.Userdata["UsagesToRemove"] as IList<int>;
				if (usages != null)
				{
					var lines = new List<int>() { resolution.Result.Line };
					foreach (var line in usages)
					{
						if (!lines.Contains(line))
						{
							changes.Add(new RemoveLinesChange(path, line, line));
						}
					}
				}
			}
			RefactoringManager.MakeChanges(changes);
		}
	}
}
