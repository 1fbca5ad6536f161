/*
 * Exports, through MEF, a process visualization for arc-off motion statements. It supplies an icon
 * from the images folder beside the assembly and a fixed label and name. It claims only non-null
 * statements that the arc-off extension check accepts.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

using LanviTix.Utils.Utilities;

using UX.LanviTix.ProcessLayer.ArcWelding.ProcessVisualization;
using UX.LanviTix.ProcessLayer.ArcWelding.UnitTests.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Implementations;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;

namespace UX.LanviTix.ProcessLayer.ArcWelding.ProcessVisualization
{
    [Export(typeof(IProcessVisualizationDefinition))]
    public class ArcOffProcessVisualization : ProcessVisualizationBaseClass
    {
        /// <summary>
        /// Each read builds a new BitmapImage from the assembly folder path plus the relative image
        /// path.
        /// </summary>
        public override BitmapImage Image
            => new BitmapImage(new Uri(PathHelper.GetAssemblyFolderAbsolute(this.GetType()) + "/images/arcoff.png"));

        public override string Label => "Arc Off";

        public override string Name => "Arc Off";

        public override bool CanHandle(global::LanviTix.Programming.TechnologyCore.Statements.InlineFormMotionStatement statement)
        {
            // A null statement is rejected here, before it can reach the extension check.
            if (statement == null)
            {
                return false;
            }

            return statement.IsArcOff();
        }
    }
}
