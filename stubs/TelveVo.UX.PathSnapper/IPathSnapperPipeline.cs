// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;
using System.Windows.Input;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>The snapper's pipeline: its stages, the processors run while a modifier key is held, and the path creator.</summary>
    public interface IPathSnapperPipeline
    {
        IList<IPathSnapperStage> Stages { get; }

        IDictionary<ModifierKeys, IPathFilter> Processors { get; }

        IPathCreator Creator { get; set; }

        void Clear();

        void Execute(ISnapperPath path, ISnapperFocus snapperFocus);
    }
}
