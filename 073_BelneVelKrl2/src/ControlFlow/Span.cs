/*
 * An inclusive integer interval from Min to Max. Any span with Min greater than Max is empty, and
 * the canonical empty span is int.MaxValue to int.MinValue. All empty spans compare equal and
 * share one hash code, whatever their bounds. The factories build open-ended spans by using
 * int.MinValue or int.MaxValue as the missing bound. Invert returns the one or two spans outside
 * this one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BelneVel.Krl2.ControlFlow
{
    [DebuggerDisplay("{DisplayName}")]
    public struct Span : IEquatable<Span>, IEquatable<int>
    {
        public bool Equals(int other)
        {
            return (this.Min == other) && (this.Max == other);
        }

        /// <summary>
        /// Non-empty spans are compared field by field through ValueType.Equals. Any two empty
        /// spans are equal even with different bounds.
        /// </summary>
        public bool Equals(Span other)
        {
            if (this.IsEmpty())
            {
                return other.IsEmpty();
            }

            return base.Equals(other);
        }

        #region Static Fields and Constants

        public static Span Empty { get; } = new Span { Min = int.MaxValue, Max = int.MinValue };

        #endregion

        #region Public Properties

        public string DisplayName
        {
            get
            {
                if (this.Min == this.Max)
                {
                    return $"[{this.Min}]";
                }

                if (!this.IsEmpty())
                {
                    return $"[{this.Min}..{this.Max}]";
                }

                return $"[Empty]";
            }
        }

        public int Max { get; set; }

        public int Min { get; set; }

        #endregion

        #region Public Methods and Operators

        public static Span FromValue(int minimumAndMaximum)
        {
            return new Span
                   {
                       Min = minimumAndMaximum,
                       Max = minimumAndMaximum
                   };
        }

        public static Span FromValues(int minimum, int maximum)
        {
            return new Span
                   {
                       Min = minimum,
                       Max = maximum
                   };
        }

        public static Span GreaterOrEqualThan(int minimum)
        {
            return new Span
                   {
                       Min = minimum,
                       Max = int.MaxValue
                   };
        }

        /// <summary>
        /// The bound is exclusive, so GreaterThan(5) gives [6..int.MaxValue].
        /// </summary>
        public static Span GreaterThan(int minimumMinusOne)
        {
            return new Span
                   {
                       Min = minimumMinusOne + 1,
                       Max = int.MaxValue
                   };
        }

        public static Span LessOrEqualThan(int maximum)
        {
            return new Span
                   {
                       Min = int.MinValue,
                       Max = maximum
                   };
        }

        /// <summary>
        /// LessThan(5) gives [int.MinValue..4].
        /// </summary>
        public static Span LessThan(int maximumMinusOne)
        {
            return new Span
                   {
                       Min = int.MinValue,
                       Max = maximumMinusOne - 1
                   };
        }

        #endregion

        /// <summary>
        /// This is true when the spans overlap in at least one value. [1..3] and [3..9] overlap at
        /// 3.
        /// </summary>
        public bool CanIntersect(Span other)
        {
            return Math.Max(this.Min, other.Min) <= Math.Min(this.Max, other.Max);
        }

        /// <summary>
        /// This returns the covering hull, not a set union. [1..2] combined with [5..6] is [1..6],
        /// gap included. An empty side is ignored.
        /// </summary>
        public Span Combine(Span span)
        {
            if (span.IsEmpty())
            {
                return this;
            }

            if (this.IsEmpty())
            {
                return span;
            }

            return new Span
                   {
                       Min = Math.Min(this.Min, span.Min),
                       Max = Math.Max(this.Max, span.Max)
                   };
        }

        public bool Contains(int value)
        {
            return (value >= this.Min) && (value <= this.Max);
        }

        /// <summary>
        /// An empty span counts as contained in every span, including an empty one.
        /// </summary>
        public bool Contains(Span span)
        {
            if (span.IsEmpty())
            {
                return true;
            }

            return (this.Min <= span.Min) && (this.Max >= span.Max);
        }

        public override bool Equals(object obj)
        {
            if (obj is Span)
            {
                var span = (Span)obj;
                return this.Equals(span);
            }

            return false;
        }

        /// <summary>
        /// Every empty span hashes to -397, which matches Equals treating all of them as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return this.IsEmpty() ? -397 : (this.Max * 397) ^ this.Min;
        }

        /// <summary>
        /// The result may be empty. [1..3] intersected with [5..9] gives [5..3], which IsEmpty
        /// reports.
        /// </summary>
        public Span Intersect(Span other)
        {
            return new Span
                   {
                       Min = Math.Max(this.Min, other.Min),
                       Max = Math.Min(this.Max, other.Max)
                   };
        }

        /// <summary>
        /// [3..7] inverts to [int.MinValue..2] and [8..int.MaxValue]. An open end contributes
        /// nothing, and the full span inverts to a single empty span. Open bounds are never passed
        /// to GreaterThan or LessThan here, so their +1 and -1 cannot wrap.
        /// </summary>
        public IEnumerable<Span> Invert()
        {
            if (this.Min == int.MinValue)
            {
                if (this.Max == int.MaxValue)
                {
                    yield return this.EmptySpan();
                    yield break;
                }

                yield return GreaterThan(this.Max);
                yield break;
            }

            if (this.Max == int.MaxValue)
            {
                yield return LessThan(this.Min);
                yield break;
            }

            yield return LessThan(this.Min);
            yield return GreaterThan(this.Max);
            yield break;
        }

        public bool IsEmpty()
        {
            return this.Min > this.Max;
        }

        public bool IsFullSpan()
        {
            return (this.Min == int.MinValue) && (this.Max == int.MaxValue);
        }

        private Span EmptySpan()
        {
            return FromValues(int.MaxValue, int.MinValue);
        }

        /// <summary>
        /// This is true only for a single-value span. An empty span reports false, and value then
        /// holds its Min.
        /// </summary>
        public bool TryGetValue(out int value)
        {
            value = this.Min;
            return this.Max == this.Min;
        }

        public bool TryGetMaximum(out int maximum)
        {
            maximum = this.Max;
            return !this.IsEmpty();
        }

        public bool TryGetMinimum(out int minimum)
        {
            minimum = this.Min;
            return !this.IsEmpty();
        }
    }
}
