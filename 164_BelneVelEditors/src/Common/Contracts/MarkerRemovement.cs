/*
 * Holds a renderer and a list of text markers, and removes those markers only when Commit is
 * called. Commit then drops both references, so each instance serves a single commit.
 */
using System.Collections.Generic;
namespace BelneVel.Editors.Common.Contracts
{
    public class MarkerRemovement
    {
        private List<TextMarker> markerToRemove;
        private TextMarkerBackroundRenderer renderer;

        public MarkerRemovement(TextMarkerBackroundRenderer renderer, List<TextMarker> markerToRemove)
        {
            this.renderer = renderer;
            this.markerToRemove = markerToRemove;
        }

        public void Commit()
        {
            renderer.RemoveMarkers(markerToRemove);
            renderer = null;
            markerToRemove = null;
        }
    }
}
