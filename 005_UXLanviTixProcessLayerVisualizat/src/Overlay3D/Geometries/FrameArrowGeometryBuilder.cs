/*
 * Draws a coordinate frame at each path position as three arrows, X, Y and Z, colored red, lime
 * green and blue by default.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class FrameArrowGeometryBuilder : ArrowGeometryBuilder
    {
        #region Fields

        /// <summary>
        /// These names also select the axis in FrameArrowHandler.GetArrowDirection.
        /// </summary>
        public static readonly string FrameAxisX = "X";
        public static readonly string FrameAxisY = "Y";
        public static readonly string FrameAxisZ = "Z";

        #endregion

        #region Construction

        public FrameArrowGeometryBuilder(IList<IPosition> pathData)
            : this(pathData, new List<string> { FrameAxisX, FrameAxisY, FrameAxisZ }, new List<Color> { Brushes.Red.Color, Brushes.LimeGreen.Color, Brushes.Blue.Color })
        {
        }

        protected FrameArrowGeometryBuilder(IList<IPosition> pathData, IList<string> frameAxisNames, IList<Color> arrowColors)
            : base(pathData, frameAxisNames, arrowColors)
        {
            if (frameAxisNames != null && frameAxisNames[0] != FrameAxisX && frameAxisNames[1] != FrameAxisY && frameAxisNames[2] != FrameAxisZ)
            {
                throw new ArgumentException($@"Unknown frame axis name {frameAxisNames}");
            }

            // Only here, after every base constructor has finished, is the builder ready, so this
            // is the first real geometry build.
            isCompleteInit = true;
            UpdateGeometry();
        }

        #endregion
    }
}
