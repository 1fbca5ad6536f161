namespace BelneVel.CoreUtil.Collections.Combinatorics
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// All ordered selections of <c>lowerIndex</c> items from the values, in lexicographic order of positions.
    /// Without repetition each position is used at most once (with <c>lowerIndex</c> equal to the count: all
    /// permutations). Items are told apart by position, not by equality.
    /// </summary>
    public class Variations<T> : IEnumerable<IList<T>>
    {
        private readonly IList<T> values;
        private readonly int size;
        private readonly bool withRepetition;

        public Variations(IList<T> values, int lowerIndex, bool withRepetition)
        {
            this.values = values.ToList();
            this.size = lowerIndex;
            this.withRepetition = withRepetition;
        }

        public IEnumerator<IList<T>> GetEnumerator()
        {
            if (this.size < 0 || (!this.withRepetition && this.size > this.values.Count) || (this.values.Count == 0 && this.size > 0))
            {
                return Enumerable.Empty<IList<T>>().GetEnumerator();
            }

            return this.Extend(new List<int>()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private IEnumerable<IList<T>> Extend(List<int> chosen)
        {
            if (chosen.Count == this.size)
            {
                yield return chosen.Select(i => this.values[i]).ToList();
                yield break;
            }

            for (var i = 0; i < this.values.Count; i++)
            {
                if (!this.withRepetition && chosen.Contains(i))
                {
                    continue;
                }

                chosen.Add(i);
                foreach (var variation in this.Extend(chosen))
                {
                    yield return variation;
                }

                chosen.RemoveAt(chosen.Count - 1);
            }
        }
    }
}
