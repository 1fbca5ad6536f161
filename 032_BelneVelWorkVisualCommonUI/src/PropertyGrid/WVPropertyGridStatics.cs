/*
 * Process-wide state shared by wrappers and WVPropertyGrid: the edit flag and the object store.
 */
using Syritia.ObjectStore;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid
{
    public static class WVPropertyGridStatics
    {
        public static bool Changes { get; set; }
        public static IObjectStore ObjectStore { get; set; }
    }
}
