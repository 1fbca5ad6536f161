/*
 * Reports spline assignment targets and PTP block entries that are not allowed, in source files
 * only. For each function, the analyser-wide suppression flags are captured once in
 * SuppressionInfo. That snapshot is carried through a recursive walk of the statements. Standalone
 * segments are checked with the segment rules of SplineAssignments. A block has its own
 * assignments checked with the block rules, then each segment entry is checked with the segment
 * rules. In PTP blocks, constant-velocity entries are also reported. A result is added only if
 * neither the analyser-wide flag nor a comment on the relevant node suppresses it.
 */
namespace BelneVel.Krl2.Analysers
{
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;
    using Interfaces;
    using ObjectModel;

    /// <summary>
    /// Analyser that checks all SPLINE - ENDSPLINE sequences for their correct use.
    /// </summary>
    public class SplineBlockAnalyser : BackgroundFileAnalyser
    {
        /// <summary>
        /// Result identifiers: used as keys of DefaultResultTypes, for suppression checks, and when
        /// creating each AnalyserResult.
        /// </summary>
        internal const string InvalidSplineAssignment = nameof(InvalidSplineAssignment);
        internal const string InvalidSplineBlockElement = nameof(InvalidSplineBlockElement);

        /// <summary>
        /// A snapshot of the analyser-wide suppression state, taken per function and passed by
        /// value down the walk.
        /// </summary>
        private struct SuppressionInfo
        {
            public bool InvalidAssignmentTargetSuppressed { get; set; }

            public bool InvalidElementSuppressed { get; set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineBlockAnalyser"/> class.
        /// </summary>
        public SplineBlockAnalyser()
        {
            // Both result kinds default to Error.
            this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                { InvalidSplineBlockElement, AnalyserResultType.Error },
                { InvalidSplineAssignment, AnalyserResultType.Error },
            };
        }

        /// <summary>
        /// Gets the default result types.
        /// </summary>
        /// <returns>
        /// The default result types.
        /// </returns>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        /// <summary>
        /// Returns the file type the analyser is targeted at.
        /// </summary>
        /// <returns>
        /// The file type or <see cref="FileType.None"/> for all file types.
        /// </returns>
        public override FileType GetAnalyserType()
        {
            return FileType.Src;
        }

        /// <summary>
        /// Clone method of <see cref="SplineBlockAnalyser"/>.
        /// </summary>
        /// <returns>
        /// A new instance of <see cref="SplineBlockAnalyser"/>.
        /// </returns>
        public override object Clone()
        {
            return new SplineBlockAnalyser();
        }

        /// <summary>
        /// Checks <see cref="ISourceFile"/> instances for correctness.
        /// </summary>
        /// <param name="sourceFile">
        /// The opened src-file.
        /// </param>
        /// <remarks>
        /// The default implementation checks all <see cref="IKrlFunction"/> for
        /// correctness. Sub-classes can add more checks.
        /// </remarks>
        /// <seealso cref="BelneVel.Krl2.Contracts.ISourceFile" />
        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            foreach (var krlFunction in sourceFile.GetFunctions())
            {
                // A fresh suppression snapshot is created for each function, not once per file.
                this.Analyse(krlFunction.Statements, this.CreateSuppressionInfo());
            }
        }

        private void Analyse(IEnumerable<IKrlStatement> statements, SuppressionInfo suppressionInfo)
        {
            foreach (var krlStatement in statements)
            {
                // A segment whose Block is set is not treated as standalone here; it is checked
                // only when its block's Entries are walked.
                if (this.IsSingleSplineStatement(krlStatement))
                {
                    this.AnalyseSingleSplineStatement((IKrlSplineSegment)krlStatement, suppressionInfo);
                }
                else if (this.IsSplineBlock(krlStatement))
                {
                    this.AnalyseSplineBlock((IKrlSplineBlock)krlStatement, suppressionInfo);
                }
                else if (krlStatement is IStatementHolder holder)
                {
                    // Nested statements reuse the caller's suppression snapshot.
                    this.Analyse(holder.GetStatements(), suppressionInfo);
                }
            }
        }

        private void AnalyseAssignment(IKrlSplineBlock splineBlock, IKrlAssignment assignment)
        {
            if (this.IsAssignmentValid(splineBlock, assignment))
            {
                return;
            }

            // The result takes its line from the block but its column and length from the
            // identifier. Example: Column 5 and EndColumn 9 give Length 4. The node is the block,
            // not the assignment.
            var result = new AnalyserResult(this, InvalidSplineAssignment)
            {
                Line = splineBlock.Line,
                Column = assignment.IdReference.Column,
                Length = assignment.IdReference.EndColumn - assignment.IdReference.Column,
                Message = string.Format(AnalyserResources.InvalidAssignmentTarget, assignment.IdReference.Name),
                Path = splineBlock.GetPath(),
                Node = splineBlock,
            };

            this.AddResult(result);
        }

        private void AnalyseBlockAssignments(IKrlSplineBlock splineBlock, SuppressionInfo suppressionInfo)
        {
            // The analyser-wide flag skips all of the block's assignments before any validity
            // test.
            if (suppressionInfo.InvalidAssignmentTargetSuppressed)
            {
                return;
            }

            foreach (var assignment in splineBlock.Assignments)
            {
                this.AnalyseAssignment(splineBlock, assignment);
            }
        }

        private void AnalyseSingleSplineStatement(IKrlSplineSegment splineStatement, SuppressionInfo suppressionInfo)
        {
            // The query runs lazily inside the foreach. It uses the segment overload, so a segment
            // inside a block accepts only AllowedEverywhere names, AllowedForSegmentOnly names,
            // and `$CIRC_MODE` on circular segments.
            var invalidAssignments = from assignment in splineStatement.Assignments
                                     where !SplineAssignments.IsValid(splineStatement, assignment)
                                     select assignment;

            foreach (var invalidAssignment in invalidAssignments)
            {
                this.AppendResult(invalidAssignment, suppressionInfo);
            }
        }

        private void AppendResult(IKrlAssignment assignment, SuppressionInfo suppressionInfo)
        {
            // Suppression is checked per assignment: the analyser-wide flag first, then the
            // assignment's own comment.
            if (suppressionInfo.InvalidAssignmentTargetSuppressed || this.IsSuppressed(GetComment(assignment), InvalidSplineAssignment))
            {
                return;
            }

            var result = new AnalyserResult(this, InvalidSplineAssignment)
            {
                Line = assignment.Line,
                Column = assignment.IdReference.Column,
                Length = assignment.IdReference.EndColumn - assignment.IdReference.Column,
                Message = string.Format(AnalyserResources.InvalidAssignmentTarget, assignment.IdReference.Name),
                Path = assignment.GetPath(),
                Node = assignment,
            };

            this.AddResult(result);
        }

        private void AnalyseSplineBlock(IKrlSplineBlock splineBlock, SuppressionInfo suppressionInfo)
        {
            bool isPtp = splineBlock is IKrlPtpSplineBlock;
            // Block assignments are reported before any entry results, which fixes the order of
            // results for one block.
            this.AnalyseBlockAssignments(splineBlock, suppressionInfo);
            foreach (var element in splineBlock.Entries)
            {
                // Every entry of a PTP block is passed on; ElementInvalid reports only
                // constant-velocity statements.
                if (isPtp && !suppressionInfo.InvalidElementSuppressed)
                {
                    this.ElementInvalid(element);
                }

                // Segment entries of any block kind, including PTP, also get their assignments
                // checked.
                if (element is IKrlSplineSegment segment)
                {
                    this.AnalyseSingleSplineStatement(segment, suppressionInfo);
                }
            }
        }

        private SuppressionInfo CreateSuppressionInfo()
        {
            return new SuppressionInfo
            {
                InvalidElementSuppressed = this.IsSuppressed(InvalidSplineBlockElement),
                InvalidAssignmentTargetSuppressed = this.IsSuppressed(InvalidSplineAssignment),
            };
        }

        private void ElementInvalid(IKrlSplineElement element)
        {
            // Other element kinds produce nothing, even in a PTP block.
            if (element is IKrlConstVelStatement statement)
            {
                if (this.IsSuppressed(GetComment(statement), InvalidSplineBlockElement))
                {
                    return;
                }

                var result = new AnalyserResult(this, InvalidSplineBlockElement)
                {
                    Line = statement.Line,
                    Column = statement.Column,
                    Length = statement.EndColumn - statement.Column,
                    Message = AnalyserResources.InvalidPtpSplineBlockElement,
                    Path = element.GetPath(),
                    Node = statement,
                };
                this.AddResult(result);
            }
        }

        private bool IsAssignmentValid(IKrlSplineBlock splineBlock, IKrlAssignment assignment)
        {
            if (SplineAssignments.IsValid(splineBlock, assignment.IdReference.Name))
            {
                return true;
            }

            // An invalid name is still treated as valid when the block's comment suppresses
            // InvalidSplineAssignment. The assignment's own comment is not consulted on this path.
            return this.IsSuppressed(GetComment(splineBlock), InvalidSplineAssignment);
        }

        private bool IsSingleSplineStatement(IKrlStatement statement)
        {
            // This must match the Block == null test in SplineAssignments, or standalone and
            // in-block segments would be judged by different rules.
            return statement is IKrlSplineSegment segment && segment.Block == null;
        }

        private bool IsSplineBlock(IKrlStatement statement)
        {
            return statement is IKrlSplineBlock;
        }
    }
}
