/*
 * Overlay marks a tree node can return, with None (zero) the default.
 */
namespace Syritia.Fdt.Services
{
    enum OverlayIcon
    {
        None = 0,
        PlusIcon,
        DeletedIcon
    }
}
