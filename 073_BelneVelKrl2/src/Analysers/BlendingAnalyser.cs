/*
 * Reports BlendingNotPossible where a blended motion and the next motion differ in kind, one a
 * spline segment and the other not. Each function's statements are queued and dequeued in order,
 * and for each blended one GetNextMotion looks ahead. A call, or a motion or call inside an IF,
 * loop or SWITCH block, ends that search with no result. The queue is only read while looking
 * ahead, so every later motion still gets its own turn as a start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
	public class BlendingAnalyser : BackgroundFileAnalyser
	{
		internal const string BlendingNotPossible = nameof(BlendingNotPossible);

		public BlendingAnalyser()
		{
			// Only this id is listed, so GetResultType treats any other id as an error.
			DefaultResultTypes = new Dictionary<string, AnalyserResultType>() { { BlendingNotPossible, AnalyserResultType.Warning } };
		}

		/// <summary>
		/// Gets the default result types.
		/// </summary>
		/// <value>The default result types.</value>
		public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

		public override FileType GetAnalyserType()
		{
			return FileType.Src;
		}

		public override object Clone()
		{
			// Returns a fresh instance; Settings, Culture, OnError and CallPath set on this one
			// are not carried over.
			return new BlendingAnalyser();
		}

		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			if (sourceFile == null)
				throw new ArgumentNullException(nameof(sourceFile));

			// A file-wide suppression skips the whole file before any function is walked.
			if (IsSuppressed(BlendingNotPossible))
				return;

			foreach (IKrlFunction function in sourceFile.GetFunctions())
			{
				Analyse(new Queue<IKrlStatement>(function.Statements));
			}
		}

		private void AddResult(IKrlMovementStatement invalidUsage)
		{
			// The comment on the node's line is checked first; the base AddResult then also
			// applies file-level and node-level suppression.
			if (IsSuppressed(GetComment(invalidUsage), BlendingNotPossible))
				return;

			var blendingResult = new AnalyserResult(this, BlendingNotPossible)
										{
											Line = invalidUsage.Line,
											Column = invalidUsage.Column,
											Length = invalidUsage.EndColumn - invalidUsage.Column,
											Message = AnalyserResources.BlendingNotPossibleFromSplineToClassic,
											Path = invalidUsage.GetPath(),
											Node = invalidUsage
										};
			AddResult(blendingResult);
		}

		private void AddResult(IKrlSplineSegment invalidUsage)
		{
			if (IsSuppressed(GetComment(invalidUsage), BlendingNotPossible))
				return;

			var blendingResult = new AnalyserResult(this, BlendingNotPossible)
										{
											Line = invalidUsage.Line,
											Column = invalidUsage.Column,
											Length = invalidUsage.EndColumn - invalidUsage.Column,
											Message = AnalyserResources.BlendingNotPossibleFromSplineToClassic,
											Path = invalidUsage.GetPath(),
											Node = invalidUsage
										};
			AddResult(blendingResult);
		}

		private void Analyse(Queue<IKrlStatement> statements)
		{
			while (statements.Count > 0)
			{
				IKrlStatement statement = statements.Dequeue();

				// nothing to check if no blending is used
				if (!IsBlendedMotion(statement))
					continue;

				// Example: a blended spline segment, then an assignment, then a movement statement
				// yields that movement here; a call between them would give null and end the check
				// for this statement.
				IKrlStatement nextMotion = GetNextMotion(statements);
				if (nextMotion == null)
					continue;

				EnsureSameMotionKind(statement, nextMotion);
			}
		}

		/// <summary>
		/// Ensures the same motion kind.
		/// </summary>
		/// <param name="statement">The statement.</param>
		/// <param name="nextMotion">The next motion.</param>
		private void EnsureSameMotionKind(IKrlStatement statement, IKrlStatement nextMotion)
		{
			// A spline followed by a non-spline is reported at the spline, a non-spline followed
			// by a spline is reported at the non-spline, and matching kinds pass.
			var motionSplineSegment = statement as IKrlSplineSegment;
			if (motionSplineSegment != null)
			{
				if (nextMotion is IKrlSplineSegment)
					return;

				AddResult(motionSplineSegment);
			}
			else
			{
				if (nextMotion is IKrlSplineSegment)
					AddResult(statement as IKrlMovementStatement);
			}
		}

		private IKrlStatement GetNextMotion(Queue<IKrlStatement> followingMotion)
		{
			// Enumerates the queue without dequeuing, so the statements passed over here are still
			// examined later by Analyse.
			foreach (IKrlStatement statement in followingMotion)
			{
				// Motion is tested before MakesAnalysisImpossible, so the movement check there
				// only matters for statements nested in blocks.
				if (IsMotion(statement))
					return statement;

				if (MakesAnalysisImpossible(statement))
					return null;
			}
			return null;
		}

		private bool IsBlendedMotion(IKrlStatement statement)
		{
			var blendingMotion = statement as IMotionBlending;
			if (blendingMotion != null)
				return blendingMotion.FirstBlendingParameter != BlendingParameters.None;

			var blendingSpline = statement as IKrlSplineSegment;
			return blendingSpline != null && blendingSpline.BlendingParameter != BlendingParameters.None;

		}

		private bool IsMotion(IKrlStatement statement)
		{
			if (statement is IKrlMovementStatement)
				return true;
			return false;
		}

		private bool MakesAnalysisImpossible(IKrlStatement statement)
		{
			if (statement is IKrlMovementStatement)
				return true;

			if (statement is IKrlCall)
				return true;

			var ifStatement = statement as IKrlIf;
			if (ifStatement != null)
				return MakesAnalysisImpossible(ifStatement.Then.Statements) || MakesAnalysisImpossible(ifStatement.Else?.Statements);

			var loopStatement = statement as IKrlLoop;
			if (loopStatement != null)
				return MakesAnalysisImpossible(loopStatement.Statements);

			var repeatStatement = statement as IKrlRepeat;
			if (repeatStatement != null)
				return MakesAnalysisImpossible(repeatStatement.Statements);

			var whileStatement = statement as IKrlWhile;
			if (whileStatement != null)
				return MakesAnalysisImpossible(whileStatement.Statements);

			var forStatement = statement as IKrlFor;
			if (forStatement != null)
				return MakesAnalysisImpossible(forStatement.Statements);

			var switchStatement = statement as IKrlSwitchStatement;
			if (switchStatement != null)
				return switchStatement.Cases.Any(c => MakesAnalysisImpossible(c.Statements));

			return false;
		}

		private bool MakesAnalysisImpossible(IEnumerable<IKrlStatement> statements)
		{
			// A null block, such as a missing ELSE, never blocks the analysis.
			if (statements == null)
				return false;

			foreach (IKrlStatement statement in statements)
			{
				if (MakesAnalysisImpossible(statement))
					return true;
			}
			return false;
		}
	}
}
