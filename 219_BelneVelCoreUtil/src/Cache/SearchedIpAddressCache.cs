/*
 * Extends the search-text history so that changes are written through an
 * ISearchedIpAddressCacheReaderWriter. The constructor fills the list from previously stored
 * addresses, trims it to the given maximum and saves it, so building an instance writes once.
 * Delete and setting CacheMaximum save the full current list after the base logic runs. Add does
 * the same unless IsNullOrWhiteSpace reports the input blank.
 */
namespace BelneVel.CoreUtil.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ExtensionMethods;

    using JetBrains.Annotations;

    public class SearchedIpAddressCache : SearchTextCache
    {
        private readonly ISearchedIpAddressCacheReaderWriter cacheReaderWriter;

        public SearchedIpAddressCache(
            [CanBeNull] IEnumerable<string> cachedSearchedIpAddresses,
            int cacheMaximum,
            [NotNull] ISearchedIpAddressCacheReaderWriter cacheReaderWriter)
        {
            this.cacheReaderWriter = cacheReaderWriter ?? throw new ArgumentNullException(nameof(cacheReaderWriter));

            // The field is set before values are loaded, so ResizeIpAddressCache trims against the
            // caller's limit rather than the base default of 20.
            this.cacheMaximum = cacheMaximum;
            if (cachedSearchedIpAddresses != null && cachedSearchedIpAddresses.Any())
            {
                this.RefreshCurrentValues(cachedSearchedIpAddresses);
            }

            this.ResizeIpAddressCache();
        }

        public override int CacheMaximum
        {
            get => this.cacheMaximum;
            set
            {
                this.cacheMaximum = value;
                // Lowering the maximum drops the oldest entries at once instead of waiting for the
                // next Add. For example, 10 entries and a new maximum of 4 keep the first 4 and
                // save them.
                this.ResizeIpAddressCache();
            }
        }

        public override void Add(string searchedIpAddress)
        {
            base.Add(searchedIpAddress);

            if (searchedIpAddress.IsNullOrWhiteSpace())
            {
                return;
            }

            this.cacheReaderWriter.SaveConfigurationValues(this.CurrentValues.ToList());
        }

        public override void Delete(string searchedIpAddress)
        {
            base.Delete(searchedIpAddress);

            // Saves even when the base returned early for empty input, so the stored list is
            // rewritten on every call.
            this.cacheReaderWriter.SaveConfigurationValues(this.CurrentValues.ToList());
        }

        private void RefreshCurrentValues(IEnumerable<string> cachedSearchedIpAddresses)
        {
            // Clearing first makes the stored addresses replace, rather than extend, whatever the
            // list held.
            if (this.currentValues.Any())
            {
                this.currentValues.Clear();
            }

            if (cachedSearchedIpAddresses == null)
            {
                return;
            }

            if (!cachedSearchedIpAddresses.Any())
            {
                return;
            }

            foreach (var searchedIpAddress in cachedSearchedIpAddresses)
            {
                this.currentValues.Add(searchedIpAddress);
            }
        }

        private void ResizeIpAddressCache()
        {
            // Entries beyond the maximum come off the end, which holds the oldest. The list is
            // then saved whether or not anything was removed.
            while (this.currentValues.Count > this.cacheMaximum)
            {
                this.currentValues.RemoveAt(this.CacheCount - 1);
            }

            this.cacheReaderWriter.SaveConfigurationValues(this.CurrentValues.ToList());
        }
    }
}
