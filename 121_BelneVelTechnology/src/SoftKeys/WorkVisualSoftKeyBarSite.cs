/*
 * Holds the one soft key bar that a site shows and notifies listeners when it changes.
 */
using System.ComponentModel;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;

namespace BelneVel.Technology
{
    /// <summary>
    /// A place that shows one soft key bar at a time.
    /// </summary>
    public class WorkVisualSoftKeyBarSite : ISoftkeyBarSite
    {
        private ISoftkeyBar current;

        public WorkVisualSoftKeyBarSite(string siteId)
        {
            SiteID = siteId;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string SiteID { get; }

        public ISoftkeyBar Current
        {
            get { return current; }
            set
            {
                // Compares by reference, so setting the same bar again raises no PropertyChanged;
                // setting null clears the site and does notify when a bar was shown.
                if (!ReferenceEquals(current, value))
                {
                    current = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Current)));
                }
            }
        }
    }
}
