// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Published when an item of the given kind was selected.</summary>
    public class ItemSelectedMessage<T>
    {
        public T SelectedObject { get; set; }
    }
}
