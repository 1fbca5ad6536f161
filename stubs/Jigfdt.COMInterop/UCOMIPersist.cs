// Stand-in for the COM persistence interop interfaces of the FDT interop set (the vendor interop assembly is not available here): only the members this code calls.
using System;

namespace Jigfdt.COMInterop
{
    public interface UCOMIPersist
    {
        void GetClassID(out Guid pClassID);
    }
}
