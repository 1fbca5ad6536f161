/*
 * Holds the integer range derived for one named variable, together with the expression node that
 * produced it. It also records whether the range may be used and the node and result of a decisive
 * comparison. Intersect and Union build new instances from this one and another, and set
 * TerminatingNode from the other's Node when one range decides the outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ControlFlow
{
    [DebuggerDisplay("{VariableName} : {" + nameof(Range) + "." + nameof(Range.DisplayName) + "}")]
    public class VariableRange
    {
        #region Constructors and Destructors

        /// <summary>
        /// A new instance starts with the full range and as valid. A null name throws
        /// ArgumentNullException.
        /// </summary>
        public VariableRange(string variableName)
        {
            this.VariableName = variableName ?? throw new ArgumentNullException(nameof(variableName));
            this.Range = Range.FullRange;
            this.IsValid = true;
        }

        #endregion
        #region Public Properties

        public IEnumerable<ExpressionRange> ExpressionRanges { get; set; } = new List<ExpressionRange>();

        public string VariableName { get; set; }

        public Range Range { get; set; }

        public bool IsValid { get; set; }

        public IKrlNode Node { get; set; }

        public IKrlNode TerminatingNode { get; set; }
        /// <summary>
        /// TerminatingResult becomes false when the ranges do not overlap. It becomes true when the
        /// other range covers this one, and the containment check runs last, so it wins if both
        /// hold. In either case the other's Node is recorded. If neither holds, there is no
        /// terminating node and the result is false.
        /// </summary>
        public VariableRange Intersect(VariableRange other)
        {
            if (other == null) throw new ArgumentNullException(nameof(other));
            var range = this.Range.Intersect(other.Range);

            bool? terminatingResult = null;
            if (range.IsEmpty())
            {
                terminatingResult = false;
            }

            if (other.Range.Contains(this.Range))
            {
                terminatingResult = true;
            }

            return new VariableRange(this.VariableName)
                   {
                       Range = range,
                       TerminatingNode = terminatingResult.HasValue ? other.Node : null,
                       TerminatingResult = terminatingResult ?? false,
                       IsValid = true
                   };
        }

        public bool TerminatingResult { get; set; }

        /// <summary>
        /// The union range is computed from both ranges. The other's Node becomes the terminating
        /// node only when this range already contains the other one. TerminatingResult keeps its
        /// default of false.
        /// </summary>
        public VariableRange Union(VariableRange other)
        {
            if (other == null) throw new ArgumentNullException(nameof(other));
            var range = this.Range.Union(other.Range);
            return new VariableRange(this.VariableName)
                   {
                       Range = range,
                       TerminatingNode = this.Range.Contains(other.Range) ? other.Node : null,
                       IsValid = true
                   };
        }

        #endregion
    }
}
