/*
 * Models a SPLINE ... ENDSPLINE block made of block-level WITH assignments, an ordered list of
 * spline entries, a blending parameter and the closing EndSpline node. Entries are held in a
 * NodeList whose add, insert and remove callbacks set each entry's Block back-reference and mirror
 * the change into Statements, so Entries and Statements stay in the same order. ToKrl writes the
 * header line, then each entry on its own line one indent deeper, then the ENDSPLINE line. Clone
 * rebuilds the block through AddEntry, so cloned entries get the same wiring.
 */
namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Annotations;
	using Contracts;
	using Interfaces;

	internal class SplineBlock : Statement, IKrlSplineBlock, ISplineBlockInternals
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SplineBlock"/> class.
		/// </summary>
		public SplineBlock()
		{
            // Statements is filled through the entry callbacks below rather than directly.
            Statements = new StatementList(this);

            entries = new NodeList<SplineEntry>(this, OnEntryAdded, OnEntryRemoved, OnEntryInserted);
			Assignments = new NodeList<IKrlAssignment>(this);
		}

		/// <summary>
		/// Adds the given spline entry.
		/// </summary>
		/// <param name="entry">The spline entry to add.</param>
		/// <exception cref="ArgumentNullException"><paramref name="entry"/> is <see langword="null"/>.</exception>
		public SplineEntry AddEntry([NotNull] SplineEntry entry)
		{
            if(entry == null) {throw new ArgumentNullException("entry"); }

            // Going through the NodeList runs OnEntryAdded, which sets entry.Block and appends the
            // entry to Statements.
            entries.Add(entry);
            return entry;
		}

		#region Implementation of IKrlSplineBlock

        public IList<IKrlAssignment> Assignments { get; }

		[Pure]
		public override string ToKrl(IFormatterContext context)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(context.GetIndentation() + "SPLINE");

			// With no block assignments the header is just SPLINE; with assignments a and b it
			// becomes SPLINE WITH a, b, because the flag puts the comma before every assignment
			// but the first.
			if(Assignments.Count > 0)
			{
				sb.Append(" WITH ");
			    var isFirstOutput = true;
				foreach(IKrlAssignment assignment in Assignments)
				{
				    if (isFirstOutput) {
				        isFirstOutput = false;
				    } else {
                        sb.Append(", ");
				    }
				    sb.Append(assignment.ToKrl());
				}
			}

			AppendCommentIfExisting(sb);

			sb.AppendLine();

			// Entries are written one level deeper, and the indent is restored before ENDSPLINE so
			// that it lines up with SPLINE.
			context.IncreaseIndent();
			foreach(IKrlSplineElement statement in Entries)
			{
				sb.Append(statement.ToKrl(context));
                sb.AppendLine();
			}
			context.DecreaseIndent();

			sb.Append(context.GetIndentation() + "ENDSPLINE");
            // None adds nothing; any other value appends the enum member name, unchanged, after a
            // space.
            if (BlendingParameter != BlendingParameters.None)
            {
                sb.Append(" ");
                sb.Append(Enum.GetName(typeof(BlendingParameters), BlendingParameter));
            }

            // The end comment is added only when an EndSpline node exists and has a comment
            // element, and it follows ';' with no space.
            if (EndSpline?.CommentElement != null) {
                sb.Append(";" + this.EndSpline.Comment);
            }
			
			return sb.ToString();
		}

	    private EndSpline endSpline;

		[NotNull]
		public IKrlEndSpline EndSpline => endSpline;

	    internal void SetEndSpline(EndSpline end) => endSpline = end;

		private readonly NodeList<SplineEntry> entries;

		public IReadOnlyList<IKrlSplineElement> Entries => entries;

        public IKrlNode EndElement => endSpline;

        public int EndLine {
            get {
                // Falls back to the block's own start line while no EndSpline has been set.
                return this.EndSpline?.Line ?? this.Line;
            }
        }

        public IKrlNode StartElement => this;

        public int StartLine => this.Line;

        public IEnumerable<IKrlStatement> GetStatements() => Entries;

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
		{
			if(visitor == null) { throw new ArgumentNullException(nameof(visitor));}
			visitor.VisitSplineBlock(this);
		}

		public IEnumerable<IKrlNode> GetElements()
		{
			foreach(IKrlAssignment assignment in Assignments)
			{
				yield return assignment;
			}
		}

        /// <summary>
        /// Count and the indexer read Statements, which the callbacks keep in step with Entries.
        /// </summary>
        public int Count => Statements.Count;

        public StatementList Statements { get; }

        public IKrlStatement this[int index] => Statements[index];

		public IKrlStatement Add(IKrlStatement statement)
        {
			return statement;
		}

		/// <summary>
		/// Determines the index of the given node.
		/// </summary>
		/// <param name="statement">The node to check.</param>
		/// <returns>The index or -1 if the node cannot be found.</returns>
		public int IndexOf(IKrlStatement statement)
		{
		    return Statements.IndexOf(statement);
		}

		public void Insert(int index, IKrlStatement statement)
		{
		}

		public void Remove(IKrlStatement statement)
		{
		}

        /// <summary>
        /// Gets or sets the blending parameter indicating what is used for blending.
        /// </summary>
        /// <value>The blending parameter.</value>
        public BlendingParameters BlendingParameter { get; set; }

        #endregion

        private void OnEntryAdded(SplineEntry entry)
        {
            entry.Block = this;
            Statements.Add(entry);
        }

        private void OnEntryInserted(int index, SplineEntry entry)
        {
            entry.Block = this;
            // Inserts at the same index in Statements, so both lists keep the same order.
            Statements.Insert(index, entry);
        }

        private void OnEntryRemoved(SplineEntry entry)
        {
            // Clearing Block detaches the removed entry from this block before it leaves
            // Statements.
            entry.Block = null;
            Statements.Remove(entry);
        }

        public override object Clone()
		{
			SplineBlock newSplineBlock = new SplineBlock
			{
				Line = Line,
				Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
				Comment = Comment,
				BlendingParameter = BlendingParameter
			};

			foreach(IKrlAssignment arg in Assignments)
			{
				Assignment argClone = (Assignment)arg.Clone();
				newSplineBlock.Assignments.Add(argClone);
			}

			newSplineBlock.CommentElement = CloneProperty(newSplineBlock, x => x.CommentElement);

			foreach(IKrlSplineElement seg in Entries)
			{
			    // Each entry is cloned and added through AddEntry, so its Block points at the new
			    // block and the new Statements list is rebuilt in the same order.
			    SplineEntry segClone = (SplineEntry)seg.Clone();
				newSplineBlock.AddEntry(segClone);
			}

			// The closing EndSpline is copied through CloneProperty with the new block passed in.
			newSplineBlock.endSpline = CloneProperty(newSplineBlock, x => x.endSpline);

			return newSplineBlock;
		}
	}
}
