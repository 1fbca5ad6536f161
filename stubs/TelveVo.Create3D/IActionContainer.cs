// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A component behavior holding the component's actions.</summary>
    public partial interface IActionContainer : IBehavior
    {
        IEnumerable<ISimAction> Actions { get; }

        void SwapActions(IActionContainer other);

        ISimAction CreateAction();
        void RemoveAction(ISimAction action);
    }
}
