using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.ContextActions.Providers
{
    /// <summary>
    /// The text markers (analyser errors and warnings) at the caret of a context-action request,
    /// looked up once and shared by the providers of the request.
    /// </summary>
    public class TextMarkerInfo : IContextActionCache
    {
        /// <summary>
        /// The markers covering the caret offset.
        /// </summary>
        public IList<TextMarker> Markers { get; private set; } = new List<TextMarker>();

        /// <summary>
        /// True when there is a marker at the caret.
        /// </summary>
        public bool MarkersAvailable => this.Markers.Count > 0;

        public void Initialize(EditorContext context)
        {
            ITextMarkerService markerService = context.Editor.MarkerService;
            this.Markers = markerService?.GetMarkers(context.CaretOffset) ?? new List<TextMarker>();
        }
    }
}
