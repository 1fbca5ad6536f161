// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>What every snapper of the host has: its path, its focus on that path and its pipeline.</summary>
    public abstract class PathSnapperBase : IPathSnapper
    {
        protected PathSnapperBase()
        {
            this.Path = new SnapperPath();
        }

        public ISnapperPath Path { get; }

        /// <summary>Set by the host's mouse handling to the segment under the mouse.</summary>
        public ISnapperFocus SnapperFocus { get; set; }

        public IPathSnapperPipeline Pipeline { get; } = new PathSnapperPipeline();
    }
}
