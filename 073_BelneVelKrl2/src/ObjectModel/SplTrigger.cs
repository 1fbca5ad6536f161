/*
 * Wraps a single trigger as an entry of a spline block, taking both its position and its KRL text
 * from that trigger. Line, Column and ParsedToLine are read from Trigger and fall back to -1 while
 * no trigger is attached, so the entry reports no position until the parser or Clone sets Trigger.
 * Clone copies the plain fields, then copies Trigger and the comment element through CloneProperty
 * with the new entry passed in.
 */
namespace BelneVel.Krl2.ObjectModel
{
	using System;
	using Contracts;
	using Annotations;

	/// <summary>
	/// Defines the spline handling
	/// </summary>
	internal class SplTrigger : SplineEntry, IKrlSplineTrigger
	{
	    /// <summary>
	    /// With a trigger at column 4 this returns 4; without a trigger it returns -1.
	    /// </summary>
	    public override int Column
	    {
	        get
	        {
	            if (Trigger != null)
	            {
	                return this.Trigger.Column;
	            }

	            return -1;
	        }
	    }

        public override int Line
        {
            get
            {
                if (Trigger != null)
                {
                    return this.Trigger.Line;
                }

                return -1;
            }
        }

		public override object Clone()
		{
			SplTrigger splTrigger = new SplTrigger
			{
				Line = Line,
				Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
				Comment = Comment
			};

			splTrigger.Trigger = CloneProperty(splTrigger, x => x.Trigger);
			splTrigger.CommentElement = CloneProperty(splTrigger, x => x.CommentElement);

			return splTrigger;
		}

	    public override int ParsedToLine
	    {
	        get
	        {
	            if (Trigger != null)
	            {
	                return this.Trigger.ParsedToLine;
	            }

	            return -1;
	        }
	    }

        #region Implementation of IKrlSplineTrigger

        #region Implementation of IKrlTrigger

        /// <summary>
        /// Set internally; the position getters and ToKrl all read it.
        /// </summary>
        public IKrlTrigger Trigger { get; internal set; }

		#endregion

		#region Implementation of IKrlStatement

		public override string ToKrl(IFormatterContext context)
		{
			// Trigger must be set before this is called, since the text comes only from
			// Trigger.ToKrl with the same context, so the trigger's own output decides
			// indentation.
			return this.Trigger.ToKrl(context);
		}

		#endregion

		#endregion

        /// <summary>
        /// Accepts the given <see cref="IStatementVisitor" />.
        /// </summary>
        /// <param name="visitor">The <see cref="IStatementVisitor" /> to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="visitor" /> is <see langword="null" />.</exception>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
			if (visitor == null) { throw new ArgumentNullException(nameof(visitor));}
            visitor.VisitSplineTrigger(this);
        }
    }
}
