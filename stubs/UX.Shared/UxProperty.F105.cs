// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public partial class UxProperty<T>
    {
        /// <inheritdoc />
        public IPropertyContainer Container { get; set; }
    }
}
