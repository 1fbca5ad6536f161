/*
 * Event data listing the markers added and removed in one change.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Editors.Common
{
    public class TextMarkerEventArgs : EventArgs
    {
        /// <summary>
        /// Both lists start empty, so handlers can iterate either one without null checks.
        /// </summary>
        public TextMarkerEventArgs()
        {
            this.AddedMarkers = new List<TextMarker>();
            this.RemovedMarkers = new List<TextMarker>();
        }

        public IList<TextMarker> AddedMarkers
        {
            get; set;
        }

        public IList<TextMarker> RemovedMarkers
        {
            get; set;
        }
    }
}
