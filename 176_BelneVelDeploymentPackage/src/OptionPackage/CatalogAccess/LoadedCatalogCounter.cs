/*
 * Tracks how many catalogs are loaded right now and how many loads have happened in total, through
 * one process-wide instance that Lazy creates on first access. Increment raises both counters,
 * Decrement lowers only the current one, and Reset zeroes both, each through Interlocked so
 * concurrent callers do not lose updates.
 */
using System;
using System.Threading;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
    public class LoadedCatalogCounter
    {
        #region Private Fields

        private static readonly Lazy<LoadedCatalogCounter> singleton = new Lazy<LoadedCatalogCounter>();

        private int currentLoadCount;

        private int totalLoadCount;

        #endregion

        #region Public Properties

        public static LoadedCatalogCounter Singleton => singleton.Value;

        public int CurrentlyLoadedCatalogs => currentLoadCount;

        public int TotalCatalogLoadCount => totalLoadCount;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// There is no lower bound, so calling this more often than Increment drives
        /// CurrentlyLoadedCatalogs below zero.
        /// </summary>
        public void Decrement()
        {
            Interlocked.Decrement(ref currentLoadCount);
        }

        public void Increment()
        {
            Interlocked.Increment(ref currentLoadCount);
            Interlocked.Increment(ref totalLoadCount);
        }

        public void Reset()
        {
            // The two exchanges are separate atomic steps, so a concurrent reader may briefly see
            // one counter zeroed and the other not.
            Interlocked.Exchange(ref currentLoadCount, 0);
            Interlocked.Exchange(ref totalLoadCount, 0);
        }

        #endregion
    }
}
