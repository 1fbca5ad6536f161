// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>The texts and icons the host's trees show for a node's source object.</summary>
    public static class NodeSourceExtensions
    {
        /// <summary>The text shown for the source: its name when it has one, else its type.</summary>
        public static string GetContent(this object source)
        {
            if (source == null)
            {
                return string.Empty;
            }

            return source is INamed named && !string.IsNullOrEmpty(named.Name) ? named.Name : source.GetType().Name;
        }

        /// <summary>The icon name shown for the source: the name of its type.</summary>
        public static string GetIcon(this object source)
        {
            return source?.GetType().Name ?? string.Empty;
        }
    }
}
