using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    /// A service that provides access to annotation (marking) of regions in a document.
    /// </summary>
    public interface ITextMarkerService
    {
        /// <summary>
        /// Gets called when a marker has been added.
        /// </summary>
        event EventHandler<TextMarkerEventArgs> MarkerAdded;

        /// <summary>
        /// Gets called when a marker has been removed.
        /// </summary>
        event EventHandler<TextMarkerEventArgs> MarkerRemoved;

        /// <summary>
        /// Adds a text marker. If a marker to the text already exists, the marker parameter
        /// gets ignored.
        /// </summary>
        /// <param name="marker">The marker to add.</param>
        void AddMarker(TextMarker marker);

        /// <summary>
        /// Clears all markers.
        /// </summary>
        void ClearAllMarkers();

        /// <summary>
        /// Prepares the removal of a marker.
        /// </summary>
        /// <param name="id">The id of the marker.</param>
        MarkerRemovement PrepareRemove(string id);

        /// <summary>
        /// Gets the marker at the specified document offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        TextMarker GetMarker(int offset);

        /// <summary>
        /// Gets the text marker at the specified line and column.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        TextMarker GetMarker(int line, int column);

        /// <summary>
        /// Removes the marker with the specified id.
        /// </summary>
        /// <param name="id">The id of the marker to remove.</param>
        void RemoveMarkers(string id);

        /// <summary>
        /// Gets all text markers overlapping the given offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        IList<TextMarker> GetMarkers(int offset);

        /// <summary>
        /// Removes the markers within the given region.
        /// </summary>
        /// <param name="startOffset">The start offset.</param>
        /// <param name="endOffset">The end offset.</param>
        void RemoveMarkers(int startOffset, int endOffset);

        /// <summary>
        /// Gets the next text marker at a given offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        TextMarker GetNextMarker(int offset);

        /// <summary>
        /// Gets the previous text marker at a given offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        TextMarker GetPreviousMarker(int offset);
    }
}
