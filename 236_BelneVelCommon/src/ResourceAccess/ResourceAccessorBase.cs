using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Base of the resource accessors: lookup in <see cref="CultureSwitch.CurrentCulture"/>, formatting,
    /// and the "#key" text for a missing key, so that gaps show in the UI. An accessor created with
    /// caching keeps the strings it has read until the culture is switched; <see cref="Dispose"/> ends that.
    /// </summary>
    public abstract class ResourceAccessorBase : IIndexedResourceAccessor, IDisposable
    {
        private readonly ConcurrentDictionary<string, string> stringCache;

        protected ResourceAccessorBase(bool cacheStrings)
        {
            this.Strings = new IndexedAccess<string>(key => this.GetString(null, key));
            this.Objects = new IndexedAccess<object>(key => this.GetObject(null, key));
            if (cacheStrings)
            {
                this.stringCache = new ConcurrentDictionary<string, string>();
                CultureSwitch.CultureChanged += this.OnCultureChanged;
            }
        }

        public IndexedAccess<string> Strings { get; }

        public IndexedAccess<object> Objects { get; }

        public string GetString(object requester, string key, params object[] args)
        {
            CultureInfo culture = CultureSwitch.CurrentCulture;
            string text = null;
            if (key != null && (this.stringCache == null || !this.stringCache.TryGetValue(key, out text)))
            {
                text = this.LookupString(key, culture);
                if (text != null && this.stringCache != null)
                {
                    this.stringCache[key] = text;
                }
            }

            if (text == null)
            {
                return "#" + key;
            }
            return args != null && args.Length > 0 ? string.Format(culture, text, args) : text;
        }

        public object GetObject(object requester, string key)
        {
            return key == null ? null : this.LookupObject(key, CultureSwitch.CurrentCulture);
        }

        public void Dispose()
        {
            if (this.stringCache != null)
            {
                CultureSwitch.CultureChanged -= this.OnCultureChanged;
                this.stringCache.Clear();
            }
        }

        /// <summary>The text of the key in the culture, or null if there is none.</summary>
        protected abstract string LookupString(string key, CultureInfo culture);

        protected virtual object LookupObject(string key, CultureInfo culture)
        {
            return null;
        }

        private void OnCultureChanged(object sender, CultureChangedEventArgs e)
        {
            this.stringCache.Clear();
        }
    }
}
