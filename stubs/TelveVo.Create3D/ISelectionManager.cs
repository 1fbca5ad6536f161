// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISelectionManager
    {
        event EventHandler SelectionChanged;

        object[] GetAllSelected();

        T[] GetSelection<T>();

        void SetSelection(object item);

        void Clear();

        void Clear(bool raiseEvents, bool addToHistory);
    }
}
