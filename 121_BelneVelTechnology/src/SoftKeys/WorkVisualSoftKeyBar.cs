/*
 * Models one soft key bar owned by a bar set, with a fixed number of keys numbered by position.
 * The bar shows itself by asking the set's provider for a site and becoming that site's current
 * bar. Showing first removes the bar from every site and then refreshes all keys. Disposing
 * disposes the keys and blocks further showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ViewModel;

namespace BelneVel.Technology
{
    /// <summary>
    /// A row of soft keys, shown in one site at a time.
    /// </summary>
    public class WorkVisualSoftKeyBar : ISoftkeyBar, IDisposable
    {
        private readonly WorkVisualSoftKeyBarSet owner;
        private readonly List<ISoftkey> softkeys = new List<ISoftkey>();

        public WorkVisualSoftKeyBar(WorkVisualSoftKeyBarSet owner, string barId, int numButtons)
        {
            this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
            BarID = barId;
            // Key positions run from 0 to numButtons - 1; with zero or a negative count, the bar
            // has no keys.
            for (int position = 0; position < numButtons; position++)
            {
                softkeys.Add(new WorkVisualSoftKey(this, position));
            }
        }

        public ISoftkeyBarSet OwnerSoftkeyBarSet => owner;

        public string BarID { get; }

        /// <summary>
        /// A read-only wrapper, so the key list changes only through this class.
        /// </summary>
        public IList<ISoftkey> Softkeys => softkeys.AsReadOnly();

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets whether a site shows the bar.
        /// </summary>
        public bool IsShown => owner.Provider.GetSite(this) != null;

        public object Tag { get; set; }

        internal WorkVisualSoftKeyBarSet Owner => owner;

        /// <summary>
        /// The key of the id (null when no key has it).
        /// </summary>
        public ISoftkey GetSoftkey(string id)
        {
            // Returns the first key whose ID equals id by ordinal string comparison.
            return softkeys.FirstOrDefault(k => k.ID == id);
        }

        public bool ContainsSoftkey(string id)
        {
            return GetSoftkey(id) != null;
        }

        public void Show(string softkeyBarViewName)
        {
            ShowIn(owner.Provider.GetSite(softkeyBarViewName));
        }

        public void ShowForView(IView mappedView)
        {
            ShowIn(owner.Provider.GetSiteForView(mappedView));
        }

        public void Hide()
        {
            // Looks at every site of the provider, so a bar that is current in several sites is
            // removed from all of them.
            foreach (var site in owner.Provider.Sites.Where(s => ReferenceEquals(s.Current, this)))
            {
                site.Current = null;
            }
        }

        /// <summary>
        /// Updates the keys' texts and states (all: also the enabled state from the attached commands).
        /// </summary>
        public void Update(bool all)
        {
            foreach (var softkey in softkeys)
            {
                softkey.Update(all);
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // The flag is set before the keys are disposed, so a repeated call returns at once.
            IsDisposed = true;
            foreach (var softkey in softkeys.OfType<IDisposable>())
            {
                softkey.Dispose();
            }
        }

        private void ShowIn(ISoftkeyBarSite site)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(BarID);
            }

            Hide();
            site.Current = this;
            Update(true);
        }
    }
}
