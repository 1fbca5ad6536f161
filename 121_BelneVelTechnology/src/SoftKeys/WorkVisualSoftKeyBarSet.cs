/*
 * Keeps the soft key bars of one set in a dictionary by bar id, so each id names at most one bar.
 * Creating a bar under an id already in use first hides and disposes the old one, as
 * RemoveSoftkeyBar does, so a replaced bar does not stay shown. The provider creates one set per
 * set id and returns the same set for that id again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Technology
{
    /// <summary>
    /// The soft key bars of one inline form (or view), by bar id; reports the clicks on their keys.
    /// </summary>
    public class WorkVisualSoftKeyBarSet : ISoftkeyBarSet
    {
        /// <summary>
        /// The number of keys of a bar created without a count.
        /// </summary>
        public const int DefaultNumberOfButtons = 7;

        private readonly Dictionary<string, WorkVisualSoftKeyBar> bars = new Dictionary<string, WorkVisualSoftKeyBar>();

        public WorkVisualSoftKeyBarSet(string setId, IResourceAccessor stringResolver, WorkVisualSoftKeyBarProvider provider)
        {
            SetID = setId;
            StringResolver = stringResolver;
            Provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        public event EventHandler<SoftkeyClickedEventArgs> SoftkeyClicked;

        public string SetID { get; }

        public IResourceAccessor StringResolver { get; }

        public WorkVisualSoftKeyBarProvider Provider { get; }

        public bool IsDisposed { get; private set; }

        public IEnumerable<ISoftkeyBar> SoftkeyBars => bars.Values.ToArray();

        public ISoftkeyBar CreateSoftkeyBar(string barID)
        {
            return CreateSoftkeyBar(barID, DefaultNumberOfButtons);
        }

        /// <summary>
        /// A new bar with the number of (empty, disabled) keys; an existing bar of the id is replaced.
        /// </summary>
        public ISoftkeyBar CreateSoftkeyBar(string barID, int numButtons)
        {
            // Zero is allowed and gives a bar without keys. A negative count throws before
            // anything is removed, so the existing bar stays in place.
            if (numButtons < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(numButtons), numButtons, "A bar cannot have a negative number of keys.");
            }

            // The indexer below would overwrite the old bar anyway; removing it first also hides
            // and disposes it, so it does not stay shown.
            RemoveSoftkeyBar(barID);
            var bar = new WorkVisualSoftKeyBar(this, barID, numButtons);
            bars[barID] = bar;
            return bar;
        }

        public ISoftkeyBar GetSoftkeyBar(string barID)
        {
            // An unknown id throws; the provider's CreateViewAttachedSoftkeyBarSet checks
            // ContainsSoftkeyBar first.
            if (!bars.TryGetValue(barID, out var bar))
            {
                throw new KeyNotFoundException(barID);
            }

            return bar;
        }

        public bool ContainsSoftkeyBar(string barID)
        {
            return bars.ContainsKey(barID);
        }

        public void RemoveSoftkeyBar(string barID)
        {
            // An unknown id is ignored.
            if (bars.TryGetValue(barID, out var bar))
            {
                bar.Hide();
                bar.Dispose();
                bars.Remove(barID);
            }
        }

        public void HideAllBars()
        {
            // Bars are only hidden here; they stay in the set under their ids.
            foreach (var bar in bars.Values)
            {
                bar.Hide();
            }
        }

        internal void OnSoftkeyClicked(ISoftkey softkey)
        {
            // Handlers that CreateViewAttachedSoftkeyBarSet subscribes receive the click here;
            // with no subscriber the click goes nowhere.
            SoftkeyClicked?.Invoke(this, new SoftkeyClickedEventArgs(softkey));
        }
    }
}
