/*
 * Represents a set of ints as spans that the constructor sorts by Min and merges where they
 * overlap, so every Range holds its spans in ascending order. Equality, hashing and the set
 * operations (intersect, remove, invert, union, contains) all work on this sorted span list. Each
 * operation returns a new Range built through FromSpans, so its result is sorted and merged again.
 * Spans maps the null array of a default(Range) to an empty one, so a default value behaves as an
 * empty range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Core;

namespace BelneVel.Krl2.ControlFlow
{
    [DebuggerDisplay("{" + nameof(DisplayName) + "}")]
    public readonly struct Range : IEnumerable<Span>, IEquatable<Range>, IEquatable<int>
    {
        /// <summary>
        /// Null only in a default(Range); read it through Spans.
        /// </summary>
        private readonly Span[] spans;

        /// <summary>
        /// Holds one empty span, while default(Range) holds none; Equals and GetHashCode treat both
        /// as the same empty range through IsEmpty.
        /// </summary>
        public static Range Empty { get; } = FromSpan(Span.Empty);
        public static Range FullRange { get; } = FromSpan(Span.FromValues(int.MinValue, int.MaxValue));

        public Range(params Span[] spans)
        {
            // A null array throws ArgumentNullException from the ordering inside JoinOverlaps once
            // ToArray enumerates it.
            this.spans = JoinOverlaps(spans).ToArray();
        }

        public IEnumerator<Span> GetEnumerator() 
            => Spans.OfType<Span>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() 
            => GetEnumerator();
        
        /// <summary>
        /// True only for a range made of one span; how that span compares with the int is left to
        /// Span.Equals.
        /// </summary>
        public bool Equals(int other) 
            => Spans.Length == 1 && Spans[0].Equals(other);

        public bool Equals(Range other)
        {
            // Checked first because an empty range can hold zero spans or one empty span, and
            // comparing span counts would call these different.
            if (IsEmpty() && other.IsEmpty())
            {
                return true;
            }

            if (Spans.Length != other.Spans.Length)
            {
                return false;
            }

            // The element-wise comparison relies on both arrays having been sorted and merged the
            // same way by the constructor.
            for (var i = 0; i < Spans.Length; i++)
            {
                if (Spans[i].Equals(other.Spans[i]) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Name of this range.
        /// </summary>
        public string DisplayName
        {
            get
            {
                var stringBuilder = new StringBuilder();
                foreach (var span in Spans)
                {
                    stringBuilder.Append(span.DisplayName);
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// All spans of this range.
        /// </summary>
        internal Span[] Spans => spans ?? Array.Empty<Span>();
        
        public static Range FromSpan(Span span)
        {
            return new Range(new []{span});
        }
        
        public static Range FromSpans(params Span[] spans)
        {
            if (spans == null) throw new System.ArgumentNullException(nameof(spans));

            return new Range(spans);
        }

        public static Range FromValue(int value)
        {
            return FromSpan(Span.FromValue(value));
        }

        public static Range FromValues(int minimum, int maximum)
        {
            return FromSpan(Span.FromValues(minimum, maximum));
        }

        public static Range GreaterOrEqualThan(int minimum)
        {
            return FromSpan(Span.GreaterOrEqualThan(minimum));
        }

        public static Range GreaterThan(int minimumMinusOne)
        {
            return FromSpan(Span.GreaterThan(minimumMinusOne));
        }

        public static Range LessOrEqualThan(int maximum)
        {
            return FromSpan(Span.LessOrEqualThan(maximum));
        }

        public static Range LessThan(int maximumMinusOne)
        {
            return FromSpan(Span.LessThan(maximumMinusOne));
        }

        public static Range Not(int value)
        {
            // Not(5) gives the spans [int.MinValue..4] and [6..int.MaxValue].
            return FromSpans(
                Span.FromValues(int.MinValue, value - 1),
                Span.FromValues(value + 1, int.MaxValue));
        }

        public bool Contains(int value)
        {
            return Spans.Any(span => span.Contains(value));
        }

        public bool Contains(Span span)
        {
            return Spans.Any(x => x.Contains(span));
        }

        public bool Contains(Range range)
        {
            // Each span of the argument must lie inside a single span of this range. An argument
            // with no spans gives true.
            foreach (var span in range.Spans)
            {
                if(Contains(span) == false)
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is Range other)
            {
                return Equals(other);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Structural hash over the spans, in keeping with the element-wise Equals; all empty
            // ranges hash alike.
            var hashedSpans = IsEmpty() ? Array.Empty<Span>() : Spans;
            return ((IStructuralEquatable)hashedSpans).GetHashCode(EqualityComparer<Span>.Default);
        }

        public Range Intersect(Range range)
        {
            // Every pair of spans is intersected, empty results are dropped, and FromSpans merges
            // the rest: [0..10] against [2..3] and [8..12] leaves [2..3] and [8..10].
            return FromSpans(IntersectInternal(range).ToArray());
        }

        private IEnumerable<Span> IntersectInternal(Range range)
        {
            foreach (var thisSpan in Spans)
            {
                foreach (var otherSpan in range.Spans)
                {
                    var intersect = thisSpan.Intersect(otherSpan);
                    if (intersect.IsEmpty() == false)
                    {
                        yield return intersect;
                    }
                }
            }
        }

        public Range Invert()
        {
            // A single span is inverted directly. With several spans, each is removed from
            // FullRange in turn: [0..3] and [7..9] leave [MinValue..-1], [4..6] and
            // [10..MaxValue].
            if (Spans.Length == 1)
            {
                return FromSpans(Spans.SelectMany(x => x.Invert()).ToArray());
            }
            
            var invertedRange = FullRange;
            foreach (var span in Spans)
            {
                invertedRange = invertedRange.Remove(span);
            }

            return invertedRange;
        }
        
        public bool IsEmpty()
        {
            return Spans.All(x => x.IsEmpty());
        }

        public Range Remove(Span spanToRemove)
        {
            return FromSpans(RemoveInternal(spanToRemove).ToArray());
        }

        private IEnumerable<Span> RemoveInternal(Span spanToRemove)
        {
            // Removal intersects this range with the complement of spanToRemove: removing [3..4]
            // from [0..10] intersects it with the pieces below 3 and above 4, which leaves [0..2]
            // and [5..10].
            foreach (var span in spanToRemove.Invert())
            {
                foreach (var thisSpan in Spans)
                {
                    if (thisSpan.CanIntersect(span))
                    {
                        yield return thisSpan.Intersect(span);
                    }
                }
            }
        }

        public Range Remove(Range range)
        {
            var remainingRange = this;
            foreach (var span in range.Spans)
            {
                remainingRange = remainingRange.Remove(span);
            }

            return remainingRange;
        }
        
        private static IEnumerable<Span> JoinOverlaps(Span[] spans)
        {
            // Spans are pushed in descending Min order, so the smallest Min ends up on top and
            // pops first.
            var orderedSpans = new Stack<Span>(spans.OrderByDescending(x => x.Min));
            while (orderedSpans.Any())
            {
                var result = orderedSpans.Pop();
                if (orderedSpans.Count > 0)
                {
                    var nextSpan = orderedSpans.Pop();
                    // The merged span goes back on the stack so that it can absorb further
                    // overlapping spans before it is emitted.
                    if (result.CanIntersect(nextSpan))
                    {
                        result = result.Combine(nextSpan);
                        orderedSpans.Push(result);
                    }
                    else
                    {
                        // The current span is final because every span still on the stack starts
                        // at a larger Min; the next span goes back to be handled in its turn.
                        orderedSpans.Push(nextSpan);
                        yield return result;
                    }
                }
                else
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Returns the maximum of this range.
        /// </summary>
        /// <param name="maximum">returns <see cref="int.MaxValue"/> if no value is present.</param>
        public bool TryGetMaximum(out int maximum)
        {
            maximum = int.MaxValue;
            // The last span holds the highest values because spans are sorted; a range with no
            // spans keeps int.MaxValue and returns false.
            return Spans.Length > 0 && Spans[Spans.Length - 1].TryGetMaximum(out maximum);
        }

        public bool TryGetMinimum(out int minimum)
        {
            minimum = int.MinValue;
            // The first span holds the lowest values; a range with no spans keeps int.MinValue and
            // returns false.
            return Spans.Length > 0 && Spans[0].TryGetMinimum(out minimum);
        }

        /// <summary>
        /// Gets the value of this range, but only if this range contains just one value.
        /// </summary>
        public bool TryGetValue(out int value)
        {
            value = 0;
            // Two or more spans always fail, even when each of them is a single point.
            return Spans.Length == 1 && Spans[0].TryGetValue(out value);
        }

        public Range Union(Range range)
        {
            // LINQ Union drops spans that are equal, and FromSpans then merges spans that overlap.
            return FromSpans(Spans.Union(range.Spans).ToArray());
        }

    }
}
