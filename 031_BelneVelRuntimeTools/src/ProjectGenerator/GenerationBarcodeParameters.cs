using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    /// <summary>
    ///   Container for barcode generation
    /// </summary>
    public class GenerationBarcodeParameters
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="GenerationBarcodeParameters" /> class.
        /// </summary>
        /// <param name="bsiPath"> The bsi path. </param>
        /// <param name="bsiCabPath"> The bsi Control cabinet path. </param>
        /// <param name="filteredId"> The filtered bsi id. </param>
        /// <param name="topN"> The top n. </param>
        /// <param name="bsiKRobPath"> The bsi path. </param>
        public GenerationBarcodeParameters(
            string bsiPath,
            string bsiCabPath,
            string filteredId,
            int topN,
            string bsiKRobPath)
            : this(bsiPath, bsiCabPath, new[] { filteredId }, topN, bsiKRobPath)
        {
        }

        /// <summary>
        /// Guards HitList in AddHit, GetHits and IsComplete.
        /// </summary>
        private readonly object syncObj = new object();

        /// <summary>
        ///   Initializes a new instance of the <see cref="GenerationBarcodeParameters" /> class.
        /// </summary>
        /// <param name="bsiPath"> The bsi path. </param>
        /// <param name="bsiCabPath"> The bsi Control cabinet path. </param>
        /// <param name="filteredId"> The collection of filtered bsi ids. </param>
        /// <param name="topN"> The top n. </param>
        /// <param name="bsiKRobPath"> The bsi path. </param>
        public GenerationBarcodeParameters(
            string bsiPath,
            string bsiCabPath,
            IEnumerable<string> filteredId,
            int topN,
            string bsiKRobPath)
        {
            // Reset must run before the parse below. ToList forces every Parse call during
            // construction.
            BarcodeFilter.Reset();
            TopN = topN;
            BsiPath = bsiPath;
            BsiCabPath = bsiCabPath;
            BsiKRobPath = bsiKRobPath;
            // Entries for which Parse returns null are dropped.
            BarcodeFilters = filteredId
                .Select(BarcodeFilter.Parse)
                .Where(bf => bf != null)
                .ToList();
            // With no usable filter, a single unknown-material filter is added, so HitList always
            // has at least one slot.
            if (BarcodeFilters.Count == 0)
                BarcodeFilters.Add(new BarcodeFilter(BarcodeFilter.MaterialType.Unkown, string.Empty));
            // There is one counter per filter, indexed by filter.Id - 1. Ids are therefore
            // expected to run from 1 to BarcodeFilters.Count.
            HitList = new int[BarcodeFilters.Count];

            // This is deferred, so it is re-evaluated over BarcodeFilters on each enumeration.
            MaterialTypes =
                BarcodeFilters.Select(filter => filter.Material).Distinct();
        }

        #region Properties

        public IList<BarcodeFilter> BarcodeFilters { get; private set; }

        public string BsiPath { get; private set; }

        public string BsiCabPath { get; private set; }

        public string BsiKRobPath { get; private set; }

        public int TopN { get; private set; }

        public int[] HitList { get; private set; }

        public IEnumerable<BarcodeFilter.MaterialType> MaterialTypes { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   Increments the HitList of a specific filter and
        ///   checks if the current filter should be used and thus should be added.
        /// </summary>
        /// <param name="filter"> </param>
        /// <exception cref="System.ArgumentOutOfRangeException"> filter.Id exceeds range  </exception>
        /// <returns> indicating whether the filter meets its quotas </returns>
        public bool AddHit([NotNull] BarcodeFilter filter)
        {
            if (filter == null)
            {
                throw new System.ArgumentNullException("filter");
            }

            lock (syncObj)
            {
                // An Id of 0, or one above the filter count, throws IndexOutOfRangeException.
                var index = filter.Id - 1;
                HitList[index]++;
                // Every hit is counted, even past the quota. With TopN 2, the first two hits
                // return true and the third returns false. With TopN 0, every hit returns false.
                return HitList[index] <= TopN;
            }
        }

        /// <summary>
        /// Gets number of hits by the n th <paramref name="filter"/>.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">filter, null!</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">filter -ID </exception>
        public int GetHits([NotNull] BarcodeFilter filter)
        {
            if (filter == null)
            {
                throw new System.ArgumentNullException("filter");
            }

            lock (syncObj)
            {
                var index = filter.Id - 1;
                return HitList[index];
            }
        }

        /// <summary>
        ///   check if all categories reached the TOP N
        /// </summary>
        /// <returns> </returns>
        public bool IsComplete()
        {
            // A quota of zero never counts as complete. With TopN 3, hits {3, 5} are complete and
            // hits {3, 2} are not.
            if (TopN == 0) return false;
            lock (syncObj)
            {
                return HitList.All(i => i >= TopN);
            }
        }

        #endregion
    }
}
