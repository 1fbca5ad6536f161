// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISelectionManager
    {
        /// <summary>Selects the item; with append the current selection is kept and the item added.</summary>
        void SetSelection(object item, bool append);
    }
}
