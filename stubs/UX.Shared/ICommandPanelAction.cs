// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public partial interface ICommandPanelAction
    {
        bool ActionFinished { get; }
        void CancelAction();
        bool ApplyAction();

        /// <summary>The title of the command panel.</summary>
        string Title { get; }

        string Description { get; }

        /// <summary>The properties the command panel shows.</summary>
        List<IProperty> ActionProperties { get; }
    }
}
