namespace LanviTix.SafetyConfiguration.CellDiagramIntegration
{
    public partial class SafetyNodeBase
    {
        /// <summary>The icon folder of the safety nodes, the part before the file name in SvgIconName.</summary>
        protected const string SvgIconNamespaceDesignation = "SafetyConfiguration";
    }
}
