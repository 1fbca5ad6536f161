namespace Landalia.WorkVisual.ScriptingComponent
{
    /// <summary>
    /// This class provides the names of the known catalogs to the user.</summary>
    public static class KnownCatalogs
    {
        /// <summary>
        /// This public parameter provides the name of the Landalia Controllers Catalog.</summary>
        public static readonly string LandaliaControllersCatalogName = "LandaliaControllers";

        /// <summary>
        /// This public parameter provides the name of the Landalia External Kinematics Catalog.</summary>
        public static readonly string LandaliaExternalKinematicsCatalogName = "ExternalKinematics";

        /// <summary>
        /// This public parameter provides the name of the Landalia Robots Catalog.</summary>
        public static readonly string LandaliaRobotsCatalogName = "Robots";
    }
}
