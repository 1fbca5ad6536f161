/*
 * Holds the icon names the cell diagram looks up for folders, lock and visibility toggles and
 * removal; the two folder names carry a CellDiagram/ path segment while the others are bare names.
 */
namespace LanviTix.CellDiagram.Icons
{
    internal static class IconNames
    {
        public static readonly string ClosedFolder = "CellDiagram/ClosedFolder";

        public static readonly string IntermediateLock = "pIntermediateLock";

        public static readonly string IntermediateVisibility = "pIntermediatevisibility";

        public static readonly string Invisible = "pInvisible";

        public static readonly string Lock = "pLock";

        public static readonly string OpenFolder = "CellDiagram/OpenFolder";

        public static readonly string Remove = "rDelete";

        public static readonly string Unlock = "pUnlock";

        public static readonly string Visible = "pVisible";
    }
}
