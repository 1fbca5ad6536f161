// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class UxProperty<T>
    {
        public UxProperty()
        {
        }

        /// <summary>A property of the given name holding the given value.</summary>
        public UxProperty(string name, T value)
        {
            Name = name;
            Value = value;
        }
    }
}
