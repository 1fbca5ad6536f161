/*
 * Checks goto statements and their labels in each function of a module's source file. The
 * suppression state of the three ids is read once in Analyse and passed down. For each function,
 * statements are flattened depth-first including nested blocks. Every goto whose target cannot be
 * resolved is reported, and every label is collected. Labels are then grouped by name ignoring
 * case: a group of two or more marks every member as duplicate, and a lone label that no goto
 * targets is reported as unused. The label pass runs only when DuplicateGotoLabel is not globally
 * suppressed, so that suppression also stops unused-label results.
 */
namespace BelneVel.Krl2.Analysers
{
	using System.Collections.Generic;
	using System.Linq;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.Interfaces;

	/// <summary>
	/// Analyses goto statements
	/// </summary>
	public class GotoAnalyser : SourceFileAnalyser
	{
		#region Fields
		internal const string UndefinedGotoLabel = "UndefinedGotoLabel";
		internal const string DuplicateGotoLabel = "DuplicateGotoLabel";
		internal const string UnusedGotoLabel = "UnusedGotoLabel";
		#endregion

		#region Constructors
		public GotoAnalyser()
		{
			// Undefined and unused results carry the extra Unknown and Unused flags alongside
			// their severity.
			this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
			{
				{ UndefinedGotoLabel, AnalyserResultType.Error | AnalyserResultType.Unknown },
				{ DuplicateGotoLabel, AnalyserResultType.Error },
				{ UnusedGotoLabel, AnalyserResultType.Information | AnalyserResultType.Unused }
			};
		}
		#endregion
		#region Properties
		public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }
		#endregion
		#region Public Methods and Operators
		/// <summary>
		/// The file path is passed in explicitly and becomes the Path of every result.
		/// </summary>
		public override void Analyse(IKrlModule module, string filePath)
		{
			bool undefinedGotoLabelIsSuppressed = this.IsSuppressed(UndefinedGotoLabel);
			bool duplicateLabelIsSuppressed = this.IsSuppressed(DuplicateGotoLabel);
			bool unusedGotoLabelIsSuppressed = this.IsSuppressed(UnusedGotoLabel);
			foreach (IKrlFunction function in module.SourceFile.GetFunctions())
			{
				this.AnalyseFunction(filePath, function, undefinedGotoLabelIsSuppressed, duplicateLabelIsSuppressed, unusedGotoLabelIsSuppressed);
			}
		}
		#endregion

		#region Methods
		public override object Clone()
		{
			return new GotoAnalyser();
		}

		/// <summary>
		/// Pre-order walk: a holder statement is yielded before its nested statements. Labels
		/// inside nested blocks therefore join the same per-function list as top-level ones.
		/// </summary>
		private static IEnumerable<IKrlStatement> GetStatements(IEnumerable<IKrlStatement> statementContainer)
		{
			foreach (IKrlStatement statement in statementContainer)
			{
				yield return statement;
				if (statement is IStatementHolder)
				{
					foreach (IKrlStatement containerStatement in GetStatements(((IStatementHolder)statement).GetStatements()))
					{
						yield return containerStatement;
					}
				}
			}
		}

		private void AnalyseFunction(string filePath, IKrlFunction function, bool undefinedGotoLabelSuppressed, bool duplicateLabelSuppressed, bool unusedGotoLabelSuppressed)
		{
			List<IKrlGotoLabel> labels = new List<IKrlGotoLabel>();
			foreach (IKrlStatement statement in GetStatements(function.Statements))
			{
				// A statement is tested as a goto and as a label independently of each other.
				IKrlGoto gotoStatement = statement as IKrlGoto;
				if (gotoStatement != null)
				{
					if (!undefinedGotoLabelSuppressed)
					{
						this.AnalyseGotoStatement(gotoStatement, filePath);
					}
				}
				IKrlGotoLabel label = statement as IKrlGotoLabel;
				if (label != null)
				{
					labels.Add(label);
				}
			}
			if (!duplicateLabelSuppressed)
			{
				this.AnalyseLabels(labels, filePath, unusedGotoLabelSuppressed);
			}
		}

		private void AnalyseGotoStatement(IKrlGoto gotoStatement, string filePath)
		{
			// A non-null target label means the goto resolves, so there is nothing to report.
			if (gotoStatement.GetTargetLabel() != null)
			{
				return;
			}
			if (this.IsSuppressed(this.GetComment(gotoStatement), UndefinedGotoLabel))
			{
				return;
			}
			AnalyserResult result = new AnalyserResult(this, UndefinedGotoLabel)
			{
				Line = gotoStatement.Line,
				Column = gotoStatement.Identifier.Column,
				Message = string.Format(AnalyserResources.UndefinedGotoLabel, gotoStatement.Identifier.Name),
				Length = gotoStatement.Identifier.EndColumn - gotoStatement.Identifier.Column,
				Path = filePath,
				Node = gotoStatement
			};
			this.AddResult(result);
		}

		private void AnalyseLabelGroup(string filePath, IKrlGotoLabel[] labelGroup, bool unusedGotoLabelSuppressed)
		{
			// GroupBy never yields an empty group, so this guard only protects direct callers.
			if (labelGroup.Length == 0)
			{
				return;
			}

			if (labelGroup.Length == 1)
			{
				if (unusedGotoLabelSuppressed)
				{
					return;
				}
				IKrlGotoLabel labelStatement = labelGroup[0];
				// A label is unused when no goto statement refers to it. The message text is the
				// id constant itself.
				if (labelStatement.GetGotoStatements().ToArray().Length == 0)
				{
					if (this.IsSuppressed(this.GetComment(labelStatement), UnusedGotoLabel))
					{
						return;
					}
					AnalyserResult result = new AnalyserResult(this, UnusedGotoLabel)
					{
						Line = labelStatement.Line,
						Column = labelStatement.Identifier.Column,
						Message = UnusedGotoLabel,
						Length = labelStatement.Identifier.EndColumn - labelStatement.Identifier.Column,
						Path = filePath,
						Node = labelStatement
					};
					this.AddResult(result);
				}
				return;
			}

			// Every member of a duplicate group is reported unless its own comment suppresses it.
			// For example, Start, START and start give three results.
			foreach (IKrlGotoLabel labelStatement in labelGroup)
			{
				if (this.IsSuppressed(this.GetComment(labelStatement), DuplicateGotoLabel))
				{
					continue;
				}
				AnalyserResult result = new AnalyserResult(this, DuplicateGotoLabel)
				{
					Line = labelStatement.Line,
					Column = labelStatement.Identifier.Column,
					Message = string.Format(AnalyserResources.DuplicateGotoLabel, labelStatement.Identifier.Name),
					Length = labelStatement.Identifier.EndColumn - labelStatement.Identifier.Column,
					Path = filePath,
					Node = labelStatement
				};
				this.AddResult(result);
			}
		}

		private void AnalyseLabels(IEnumerable<IKrlGotoLabel> labels, string filePath, bool unusedGotoLabelSuppressed)
		{
			// Names are upper-cased with the invariant culture, so labels differing only in case
			// count as duplicates.
			foreach (IGrouping<string, IKrlGotoLabel> labelGroup in labels.GroupBy(l => l.Identifier.Name.ToUpperInvariant()))
			{
				this.AnalyseLabelGroup(filePath, labelGroup.ToArray(), unusedGotoLabelSuppressed);
			}
		}
		#endregion
	}
}
