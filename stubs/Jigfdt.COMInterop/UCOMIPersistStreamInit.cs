// Stand-in for the COM persistence interop interfaces of the FDT interop set (the vendor interop assembly is not available here): only the members this code calls.
using System;
using System.Runtime.InteropServices;

namespace Jigfdt.COMInterop
{
#pragma warning disable 618
    public interface UCOMIPersistStreamInit
    {
        void GetClassID(out Guid pClassID);

        int IsDirty();

        void Load(UCOMIStream pStm);

        void Save(UCOMIStream pStm, bool fClearDirty);

        void GetSizeMax(out long pcbSize);

        void InitNew();
    }
#pragma warning restore 618
}
