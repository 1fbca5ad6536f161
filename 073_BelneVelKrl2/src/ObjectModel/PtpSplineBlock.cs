/*
 * Represents a PTP_SPLINE block: optional WITH assignments, a list of spline entries, and a
 * closing ENDSPLINE element with an optional blending parameter. Entries live in a NodeList whose
 * add, insert and remove callbacks set or clear each entry's Block and mirror the change into
 * Statements. Count, the indexer and IndexOf therefore read the entries through Statements. ToKrl
 * writes the header, the entries one indent level deeper, then the ENDSPLINE line; the end element
 * is attached separately through SetEndSpline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;

using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class PtpSplineBlock : Statement, IKrlPtpSplineBlock, IKrlSplineBlock, ISplineBlockInternals
    {
        #region Fields
        
        /// <summary>
        /// Source of truth for the block's entries; the callbacks passed to it keep Statements in
        /// step.
        /// </summary>
        private readonly NodeList<SplineEntry> entries;

        private EndSpline endSpline;

        #endregion

        #region Constructors and Destructors

        public PtpSplineBlock()
        {
            this.Statements = new StatementList(this);
            this.entries = new NodeList<SplineEntry>(this, this.OnEntryAdded, this.OnEntryRemoved, this.OnEntryInserted);
            this.Assignments = new NodeList<IKrlAssignment>(this);
        }

        #endregion

        #region Public Properties

        public IList<IKrlAssignment> Assignments { get; }

        #endregion

        #region Public Methods and Operators

        public override string ToKrl(IFormatterContext context)
        {
            var result = new StringBuilder();
            result.Append(context.GetIndentation() + "PTP_SPLINE");
            // With assignments the header reads PTP_SPLINE WITH a, b, separated by a comma and a
            // space; with none the WITH clause is omitted.
            if (this.Assignments.Count > 0)
            {
                result.Append(" WITH ");
                var first = true;
                foreach (var assignment in this.Assignments)
                {

                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        result.Append(", ");
                    }

                    result.Append(assignment.ToKrl(context));
                }
            }
            AppendComment(result, this);
            result.AppendLine();

            // Entries are indented one level inside the block and each ends with a line break, so
            // ENDSPLINE starts on its own line at the block's indent.
            context.IncreaseIndent();
            foreach (var entry in this.Entries)
            {
                result.Append(entry.ToKrl(context));
                result.AppendLine();
            }

            context.DecreaseIndent();
            result.Append(context.GetIndentation() + "ENDSPLINE");
            // The blending parameter is written with its enum name as is, after one space.
            if (BlendingParameter != BlendingParameters.None)
            {
                result.Append(" ");
                result.Append(Enum.GetName(typeof(BlendingParameters), this.BlendingParameter));
            }

            AppendComment(result, EndSpline);

            return result.ToString();
        }

        public IReadOnlyList<IKrlSplineElement> Entries => this.entries;

        public IKrlNode EndElement => this.endSpline;

        /// <summary>
        /// Falls back to the block's own line while no end element has been attached.
        /// </summary>
        public int EndLine => EndSpline?.Line ?? this.Line;

        public IKrlNode StartElement => this;

        public int StartLine => this.Line;

        public IEnumerable<IKrlStatement> GetStatements()
        {
            return this.Entries;
        }

        public IKrlEndSpline EndSpline => this.endSpline;

        #endregion

        #region Methods

        /// <summary>
        /// When implemented in a derived class, allows the visitor to visit the specific statement.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <exception cref="System.ArgumentNullException">visitor</exception>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitPtpSplineBlock(this);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Adds an entry to this Spline block.
        /// </summary>
        /// <param name="entry">The entry to add.</param>
        /// <returns>The added entry.</returns>
        /// <exception cref="ArgumentNullException">entry</exception>
        public SplineEntry AddEntry([NotNull] SplineEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            // Adding through the NodeList triggers OnEntryAdded, which sets the entry's Block and
            // appends it to Statements.
            this.entries.Add(entry);

            return entry;
        }

        public int Count
        {
            get
            {
                return this.Statements.Count;
            }
        }

        public StatementList Statements { get; }

        public IKrlStatement this[int index]
        {
            get { return this.Statements[index]; }
        }

        public IKrlStatement Add(IKrlStatement statement)
        {
            return statement;
        }

        public int IndexOf(IKrlStatement statement)
        {
            return this.Statements.IndexOf(statement);
        }

        public void Insert(int index, IKrlStatement statement)
        {
        }
        public void Remove(IKrlStatement statement)
        {
        }
        #endregion

        #region Interface Member Pts

        public BlendingParameters BlendingParameter { get; set; }

        #endregion

        /// <summary>
        /// Attaches the closing ENDSPLINE element; until this is called, EndSpline and EndElement
        /// are null.
        /// </summary>
        internal void SetEndSpline(EndSpline end)
        {
            this.endSpline = end;
        }

        /// <summary>
        /// Runs after an entry is added to the NodeList: claims it for this block and appends it to
        /// Statements.
        /// </summary>
        private void OnEntryAdded(SplineEntry entry)
        {
            entry.Block = this;
            this.Statements.Add(entry);
        }

        private void OnEntryInserted(int index, SplineEntry entry)
        {
          entry.Block = this;
            this.Statements.Insert(index, entry);
        }

        /// <summary>
        /// Clearing Block detaches the entry from this block before it leaves Statements.
        /// </summary>
        private void OnEntryRemoved(SplineEntry entry)
        {
            entry.Block = null;
            this.Statements.Remove(entry);
        }

        public override object Clone()
        {
            var result = new PtpSplineBlock
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
                BlendingParameter = this.BlendingParameter
            };


            // Cloned assignments are reparented to the copy before they are added.
            foreach(var a in Assignments)
            {
                var clonedAssignment = (Assignment)a.Clone();
                clonedAssignment.Parent = result;
                result.Assignments.Add(clonedAssignment);
            }

            result.CommentElement = this.CloneProperty(result, (x) =>x.CommentElement);


            // Entries are added through AddEntry, so the copy's callbacks set Block and fill its
            // Statements list.
            foreach(var e in this.Entries)
            {
                var clonedEntry = (SplineEntry)e.Clone();
                result.AddEntry(clonedEntry);
            }

            result.endSpline = this.CloneProperty(result, (x) =>x.endSpline);
            return result;
        }
    }
}
