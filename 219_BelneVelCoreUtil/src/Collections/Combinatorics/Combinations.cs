namespace BelneVel.CoreUtil.Collections.Combinatorics
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// All unordered selections of <c>lowerIndex</c> items from the values, each as a list in the values' order.
    /// With repetition an item may be chosen more than once. Items are told apart by position, not by equality.
    /// </summary>
    public class Combinations<T> : IEnumerable<IList<T>>
    {
        private readonly IList<T> values;
        private readonly int size;
        private readonly bool withRepetition;

        public Combinations(IList<T> values, int lowerIndex, bool withRepetition)
        {
            this.values = values.ToList();
            this.size = lowerIndex;
            this.withRepetition = withRepetition;
        }

        /// <summary>
        /// n over k, or (n + k - 1) over k with repetition.
        /// </summary>
        public long Count
        {
            get
            {
                var n = this.withRepetition ? this.values.Count + this.size - 1 : this.values.Count;
                if (this.size < 0 || this.size > n)
                {
                    return this.size == 0 ? 1 : 0;
                }

                long result = 1;
                for (var i = 1; i <= this.size; i++)
                {
                    result = result * (n - this.size + i) / i;
                }

                return result;
            }
        }

        public IEnumerator<IList<T>> GetEnumerator()
        {
            if (this.size < 0 || (!this.withRepetition && this.size > this.values.Count) || (this.values.Count == 0 && this.size > 0))
            {
                yield break;
            }

            var indices = new int[this.size];
            for (var i = 0; i < this.size; i++)
            {
                indices[i] = this.withRepetition ? 0 : i;
            }

            while (true)
            {
                yield return indices.Select(i => this.values[i]).ToList();

                // Advance the rightmost index that can still grow; the ones after it restart right behind it.
                var position = this.size - 1;
                while (position >= 0 && indices[position] == this.MaxIndex(position))
                {
                    position--;
                }

                if (position < 0)
                {
                    yield break;
                }

                indices[position]++;
                for (var i = position + 1; i < this.size; i++)
                {
                    indices[i] = this.withRepetition ? indices[position] : indices[i - 1] + 1;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private int MaxIndex(int position)
        {
            return this.withRepetition ? this.values.Count - 1 : this.values.Count - this.size + position;
        }
    }
}
