namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Annotations;
    using Contracts;
    using Interfaces;

    internal abstract class SplineSegment : SplineEntry, IKrlSplineSegment
    {
        /// <summary>
        /// Base class for Ptp, Spl, Lin
        /// </summary>
        protected SplineSegment()
        {
            Assignments = new NodeList<IKrlAssignment>(this);
        }

        public IList<IKrlAssignment> Assignments { get; }

        #region Implementation of IKrlPointResolver

        public virtual IEnumerable<IKrlGeometricExpression> GetPoints()
        {
            // Yields Point even when it is null, so callers must cope with a null element when no
            // point is given.
            yield return Point;
        }

        #endregion

        #region Implementation of IKrlSPLStatement

        public BlendingParameters BlendingParameter { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the predefined external axis variable $EX_AX_IGNORE[1] is to be ignored.
        /// </summary>
        /// <value><see langword="true"/> if 1st axis $EX_AX_IGNORE should be used; otherwise <see langword="false"/>.</value>
        public bool IgnoreE1 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the predefined external axis variable $EX_AX_IGNORE[2] is to be ignored.
        /// </summary>
        /// <value><see langword="true"/> if 2nd axis $EX_AX_IGNORE should be used; otherwise <see langword="false"/>.</value>
        public bool IgnoreE2 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the predefined external axis variable $EX_AX_IGNORE[3] is to be ignored.
        /// </summary>
        /// <value><see langword="true"/> if 3rd axis $EX_AX_IGNORE should be used; otherwise <see langword="false"/>.</value>
        public bool IgnoreE3 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the predefined external axis variable $EX_AX_IGNORE[4] is to be ignored.
        /// </summary>
        /// <value><see langword="true"/> if 4th axis $EX_AX_IGNORE should be used; otherwise <see langword="false"/>.</value>
        public bool IgnoreE4 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the predefined external axis variable $EX_AX_IGNORE[5] is to be ignored.
        /// </summary>
        /// <value><see langword="true"/> if 5th axis $EX_AX_IGNORE should be used; otherwise <see langword="false"/>.</value>
        public bool IgnoreE5 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the predefined external axis variable $EX_AX_IGNORE[6] is to be ignored.
        /// </summary>
        /// <value><see langword="true"/> if 6th axis $EX_AX_IGNORE should be used; otherwise <see langword="false"/>.</value>
        public bool IgnoreE6 { get; set; }

        public virtual IEnumerable<IKrlNode> GetElements()
        {
            // Unlike GetPoints, a missing point is skipped here, so only existing nodes are
            // returned.
            if (Point != null) {
                yield return Point;
            }

            foreach(IKrlAssignment assignment in Assignments)
            {
                yield return assignment;
            }
        }

        #endregion

        #region Implementation of IKrlSplineSegment

        /// <summary>
        /// Gets a value indicating whether this <see cref="SplineSegment"/> is a relative movement command or not.
        /// </summary>
        public virtual bool IsRelative => false;

        public IKrlNoPointOperator NoPointOperator { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether a $NULLFRAME is defined for "no point" (a number "!" or "!!" after SLINE / SPLINE).
        /// </summary>
        public bool NoPointSpecified => Point == null;

        public IKrlGeometricExpression Point { get; set; }

        /// <summary>
        /// Generates the KRL string of this instance.
        /// </summary>
        /// <param name="splineType">Sring representation ot the inherited type.</param>
        /// <param name="context">The context of generation.</param>
        /// <returns>Generated KRL code.</returns>
        protected string ToKrl(string splineType, IFormatterContext context)
        {
            // Writes "<type> <point|!> [WITH a, b] [$EX_AX_IGNORE] [BLENDING] [;comment]" in that
            // fixed order.
            StringBuilder sb = new StringBuilder(context.GetIndentation() + splineType);

            sb.Append(" ");
            // A null Point is written as "!", the no-point form.
            sb.Append(NoPointSpecified ? "!" : Point.ToKrl(context));

            var isWithAdded = false;
            if (Assignments.Count > 0)
            {
                isWithAdded = true;
                sb.Append(" WITH ");

                var isFirstOutput = true;
                foreach (IKrlAssignment assignment in Assignments)
                {
                    if (isFirstOutput)
                    {
                        isFirstOutput = false;
                    }
                    else
                    {
                        sb.Append(", ");
                    }

                    sb.Append(assignment.ToKrl(context));
                }
            }

            // The axis mask has to follow the assignments because it reuses the WITH keyword when
            // one was already written.
            if (AnyAxisIgnored())
            {
                AppendIgnoredAxis(isWithAdded, sb);
            }

            if (BlendingParameter != BlendingParameters.None)
            {
                sb.Append(" ");
                // Blending is upper-cased here, while SplineBlock writes the enum name unchanged.
                sb.Append(Enum.GetName(typeof(BlendingParameters), BlendingParameter).ToUpperInvariant());
            }

            AppendCommentIfExisting(sb);

            return sb.ToString();
        }

        private bool AnyAxisIgnored()
        {
            if (IgnoreE1) { return true; }
            if (IgnoreE2) { return true; }
            if (IgnoreE3) { return true; }
            if (IgnoreE4) { return true; }
            if (IgnoreE5) { return true; }
            return IgnoreE6;
        }

        private void AppendIgnoredAxis(bool withAdded, StringBuilder sb)
        {
            // Starts a new WITH clause, or continues an existing one with " ,".
            if (!withAdded) { sb.Append(" WITH"); } else { sb.Append(" ,"); }

            sb.Append(" $EX_AX_IGNORE=");
            // The bits run from E6 down to E1, so only IgnoreE1 and IgnoreE3 give "'B000101'".
            sb.Append("'B");

            sb.Append(IgnoreE6 ? "1" : "0");
            sb.Append(IgnoreE5 ? "1" : "0");
            sb.Append(IgnoreE4 ? "1" : "0");
            sb.Append(IgnoreE3 ? "1" : "0");
            sb.Append(IgnoreE2 ? "1" : "0");
            sb.Append(IgnoreE1 ? "1" : "0");

            sb.Append("'");
        }

        #endregion
    }
}
