// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISelectionManager
    {
        /// <summary>The first selected object of the type, or the default when none is selected.</summary>
        T GetSelected<T>();

        /// <summary>Removes the selected objects of the type from the selection.</summary>
        void Clear<T>();

        /// <summary>Selects the item (a list selects each of its objects), added to the selection when appending.</summary>
        void SetSelection(object item, bool append, bool raiseEvents);

        /// <summary>Clears the selection; without a render update the 3D view is redrawn later.</summary>
        void Clear(bool raiseEvents, bool addToHistory = true, bool updateRender = true);
    }
}
