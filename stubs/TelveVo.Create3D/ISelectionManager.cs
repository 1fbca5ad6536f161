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

        /// <summary>The first selected object of the type, or the default when none is selected.</summary>
        T GetSelected<T>();

        /// <summary>Removes the selected objects of the type from the selection.</summary>
        void Clear<T>();

        /// <summary>Selects the item (a list selects each of its objects), added to the selection when appending.</summary>
        void SetSelection(object item, bool append, bool raiseEvents);

        /// <summary>Clears the selection; without a render update the 3D view is redrawn later.</summary>
        void Clear(bool raiseEvents, bool addToHistory = true, bool updateRender = true);

        void SetSelection(IEnumerable<object> items, bool append, bool raiseEvents, bool addToHistory);

        /// <summary>Selects the item; with append the current selection is kept and the item added.</summary>
        void SetSelection(object item, bool append);

        /// <summary>Deselects the items of the type.</summary>
        void Clear<T>(bool raiseEvents);

        /// <summary>Selection of statements in the program editor.</summary>
        ISelectionHandler StatementSelectionHandler { get; }

        /// <summary>The handler of component selections.</summary>
        ISelectionHandler ComponentSelectionHandler { get; }
    }
}
