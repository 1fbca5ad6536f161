/*
 * Maps frame axis names to the direction vectors of a position's pose.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class FrameArrowHandler : ArrowHandlerBase
    {
        public FrameArrowHandler()
        {
            // ArrowGeometryBuilder overwrites this list with the names it receives.
            ArrowNames = new List<string> { FrameArrowGeometryBuilder.FrameAxisX, FrameArrowGeometryBuilder.FrameAxisY, FrameArrowGeometryBuilder.FrameAxisZ };
        }

        public override Vector3? GetArrowDirection(IPosition position, string arrowName)
        {
            if (position == null || arrowName == null)
            {
                return null;
            }

            // X takes GetN, Y takes GetO, and any other name, not only Z, takes GetA.
            return arrowName == FrameArrowGeometryBuilder.FrameAxisX
                ? position.Position.GetN()
                : arrowName == FrameArrowGeometryBuilder.FrameAxisY
                    ? position.Position.GetO()
                    : position.Position.GetA();
        }
    }
}
