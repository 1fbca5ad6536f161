// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISelectionManager
    {
        /// <summary>The last selected item of the type, or the type's default when none is selected.</summary>
        T GetSelected<T>();

        /// <summary>Deselects the items of the type.</summary>
        void Clear<T>(bool raiseEvents);
    }
}
