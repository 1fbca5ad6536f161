/*
 * Exports, through MEF, a process visualization for arc-switch motion statements. It supplies an
 * icon from the images folder beside the assembly, a symbol label and a name. It claims only
 * non-null statements that the arc-switch extension check accepts.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Windows.Media.Imaging;

using LanviTix.Utils.Utilities;

using UX.LanviTix.ProcessLayer.ArcWelding.ProcessVisualization;
using UX.LanviTix.ProcessLayer.ArcWelding.UnitTests.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Implementations;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;

namespace UX.LanviTix.ProcessLayer.ArcWelding.ProcessVisualization
{
    [Export(typeof(IProcessVisualizationDefinition))]
    public class ArcSwiProcessVisualization : ProcessVisualizationBaseClass
    {
        public override BitmapImage Image
            => new BitmapImage(new Uri(PathHelper.GetAssemblyFolderAbsolute(this.GetType()) + "/images/arcswi.png"));

        /// <summary>
        /// The label is an HTML numeric character reference decoded into its character by
        /// WebUtility, unlike the plain-text labels of the arc-on and arc-off visualizations.
        /// </summary>
        public override string Label => WebUtility.HtmlDecode("&#x1F31F;");

        public override string Name => "Arc Swi";

        public override bool CanHandle(global::LanviTix.Programming.TechnologyCore.Statements.InlineFormMotionStatement statement)
        {
            if (statement == null)
            {
                // A null statement is rejected before the extension check runs.
                return false;
            }

            return statement.IsArcSwi();
        }
    }
}
