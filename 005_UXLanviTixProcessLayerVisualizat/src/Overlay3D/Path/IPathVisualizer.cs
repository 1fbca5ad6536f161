/*
 * Declares the path drawing entry point, Visualize, together with the segment extractor, the
 * handlers that receive data, the settings and the enabled, busy and partial-update flags.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;

    public interface IPathVisualizer
    {
        bool IsBusy { get; }

        bool IsEnabled { get; set; }

        bool PartialUpdate { get; set; }

        IPathSegmentsExtractor PathSegmentsExtractor { get; set; }

        IPathVisualizerSettings Settings { get; }

        IList<IVisualizeDataHandler> VisualizeDataHandlers { get; set; }

        void Visualize();
    }
}
