/*
 * Exports, through MEF, a process visualization for arc-on motion statements. It supplies an icon
 * from the images folder beside the assembly and a fixed label and name. It claims only non-null
 * statements that the arc-on extension check accepts.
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
    public class ArcOnProcessVisualization : ProcessVisualizationBaseClass
    {
        /// <summary>
        /// Each read builds a new BitmapImage from the assembly folder path plus the relative image
        /// path.
        /// </summary>
        public override BitmapImage Image => new BitmapImage(new Uri(PathHelper.GetAssemblyFolderAbsolute(this.GetType()) + "/images/arcon.png"));

        public override string Label => "Arc On";

        public override string Name => "Arc On";

        public override bool CanHandle(global::LanviTix.Programming.TechnologyCore.Statements.InlineFormMotionStatement statement)
        {
            // A null statement is rejected here, before it can reach the extension check.
            if (statement == null)
            {
                return false;
            }

            return statement.IsArcOn();
        }
    }
}
