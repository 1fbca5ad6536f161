// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;
using System.Windows.Input;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>The snapper's pipeline: runs its filters and visualizers in order on the path and focus.</summary>
    public class PathSnapperPipeline : IPathSnapperPipeline
    {
        public IList<IPathSnapperStage> Stages { get; } = new List<IPathSnapperStage>();

        public IDictionary<ModifierKeys, IPathFilter> Processors { get; } = new Dictionary<ModifierKeys, IPathFilter>();

        public IPathCreator Creator { get; set; }

        public void Clear()
        {
            this.Stages.Clear();
            this.Processors.Clear();
            this.Creator = null;
        }

        /// <summary>Starts the filtered path and focus from what was found and hands them to each stage in turn.</summary>
        public void Execute(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            path?.Restore();
            snapperFocus?.Restore();
            foreach (IPathSnapperStage stage in this.Stages)
            {
                if (stage is IPathFilter filter)
                {
                    filter.Filter(path, snapperFocus);
                }
                else if (stage is IPathVisualizer visualizer)
                {
                    visualizer.Visualize(path, snapperFocus);
                }
            }
        }
    }
}
