/*
 * Holds the shared identifier string for the path teach action.
 */
using System.Windows.Media.Media3D;

namespace UX.LanviTix.ProcessLayer.Shared
{
    public static class Constants
    {
        // ReSharper disable once InconsistentNaming
        public static readonly string TeachActionId = "TeachEnhancements.PathTeachAction";
    }
}
