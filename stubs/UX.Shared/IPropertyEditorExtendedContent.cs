// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Extra content the host's property editor shows below the properties of the selected objects.</summary>
    public interface IPropertyEditorExtendedContent
    {
        int OrderPriority { get; }

        object ActiveObject { get; set; }

        IList<INamed> ActiveObjects { get; set; }

        bool CanHandle(object obj);
    }
}
