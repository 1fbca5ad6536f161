// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IBehavior
    {
        ISimNode Node { get; }
        bool IsValid { get; }
        event EventHandler ObjectInvalidated;
        string Name { get; set; }
        void Destroy();

        IEnumerable<IProperty> Properties { get; }
    }
}
