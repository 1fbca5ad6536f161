// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Linq;

namespace TelveVo.Create3D
{
    public static class ComponentConnectionExtensions
    {
        /// <summary>Whether the component has an interface another component can connect to.</summary>
        public static bool CanConnect(this ISimComponent component)
        {
            return component.Behaviors.OfType<ISimInterface>().Any();
        }

        /// <summary>Whether the component has an interface that takes plugged components (one to many).</summary>
        public static bool CanPlugAndPlay(this ISimComponent component)
        {
            return component.Behaviors.OfType<IOneToManyInterface>().Any();
        }
    }
}
