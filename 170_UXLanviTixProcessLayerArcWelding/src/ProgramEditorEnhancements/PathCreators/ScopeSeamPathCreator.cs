/*
 * After the base scope path creator generates a seam path's positions, this class turns them into
 * an arc sequence. The first motion becomes arc on, the last becomes arc off, and every middle
 * inline-form motion that allows it becomes arc switch. Nothing changes unless both end positions
 * are inline-form motions that accept their conversion.
 */
using System.Linq;

using LanviTix.Programming.TechnologyCore.Statements;

using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.LandaliaSeamPath;
using UX.LanviTix.ProcessLayer.ArcWelding.UnitTests.Extensions;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathCreators;

using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.PathCreators
{
    public class ScopeSeamPathCreator : ScopePathCreator
    {
        public ScopeSeamPathCreator(ILandaliaSeamPathStatement path) : base(path)
        {
        }

        protected override void ManipulateGeneratedStatements()
        {
            var firstMotion = this.PathStatement.PositionStatments.FirstOrDefault() as InlineFormMotionStatement;
            var lastMotion = this.PathStatement.PositionStatments.LastOrDefault() as InlineFormMotionStatement;

            // An empty list yields null for both ends and returns early; a single position is both
            // first and last, so it must pass both checks and then gets arc on followed by arc
            // off.
            if (firstMotion == null || lastMotion == null || !firstMotion.CanConvertToArcOn()
                || !lastMotion.CanConvertToArcOff())
            {
                return;
            }

            firstMotion.ConvertToArcOn();
            lastMotion.ConvertToArcOff();

            foreach (IPositionStatement passMotion in this.PathStatement.PositionStatments)
            {
                var pass = passMotion as InlineFormMotionStatement;
                // The ends are excluded by reference. Non-inline-form positions and motions that
                // refuse conversion stay as they are; for example, with four motions, only the
                // second and third can become arc switch.
                if (pass != null && pass != firstMotion && pass != lastMotion && pass.CanConvertToArcSwi())
                {
                    pass.ConvertToArcSwi();
                }
            }
        }
    }
}
