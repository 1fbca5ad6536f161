// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class UxProperty<T>
    {
        /// <summary>An unnamed property holding the given value (a command's argument); it is named after its type.</summary>
        public UxProperty(T value)
            : this(typeof(T).Name, value)
        {
        }
    }
}
