/*
 * Draws a small 3D arrow at each path position, one arrow for each direction the arrow handler
 * returns, scaled by how large the point appears on screen. The constructor wires a
 * FrameArrowHandler and a ZoomPositionsFilter that shares it. The base class then filters the path
 * and calls BuildGeometry, which turns the meshes into models through CreateGeometry with one
 * color per arrow. Building stays off until a derived constructor sets isCompleteInit, because the
 * base constructor already triggers an update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    /// <summary>
    /// Base class for all arrow geometries/builders
    /// </summary>
    public class ArrowGeometryBuilder : PathDataGeometryBuilderBase
    {
        /// <summary>
        /// Stays false while the base constructors run, so UpdateGeometry skips building before
        /// ArrowHandler and PositionFilter exist.
        /// </summary>
        protected bool isCompleteInit;

        protected ArrowGeometryBuilder(IList<IPosition> pathData, IList<string> arrowNames, IList<Color> arrowColors)
            : base(pathData, arrowColors)
        {
            #region IArrowHandler

            ArrowHandler = new FrameArrowHandler();
            ArrowHandler.ArrowNames = arrowNames;

            #endregion
            
            PositionFilter = new ZoomPositionsFilter(ArrowHandler) { TransformationToWorld = TransformationToWorld };
        }

        protected IArrowHandler ArrowHandler { get; set; }

        protected override IList<GeometryModel3D> BuildGeometry(IList<IPosition> positions)
        {
            var resultList = new List<GeometryModel3D>();

            if (positions == null || PositionFilter == null || ArrowHandler == null)
            {
                return resultList;
            }

            double pixelScaleStart, scaleDelta;
            // With forLine true, the scale at index k is pixelScaleStart + scaleDelta * k. For
            // example, start 0.02, delta 0.001, index 2 and ScaleFactor 1 give a scale of 0.022, a
            // shaft length of 0.77 and a diameter of 0.044.
            Application.GetPixelScale(positions, TransformationToWorld, out pixelScaleStart, out scaleDelta, true);

            var pixelSize = PositionFilter.ScaleFactor;

            for (var index = 0; index < positions.Count; index++)
            {
                var arrowLineThickness = (pixelScaleStart + scaleDelta * index) * 35 * pixelSize;
                var arrowMinArrowHeadSize = (pixelScaleStart + scaleDelta * index) * 2 * pixelSize;

                var startPoint = positions[index].Position.GetP();
                var arrowDirections = ArrowHandler.CollectDirections(positions[index], 1);
                var i = 0;
                foreach (var dir in arrowDirections)
                {
                    if (dir != null)
                    {
                        var meshBuilder = new MeshBuilder();
                        // The arrow runs from the position along the unit direction; HelixToolkit
                        // takes the diameter, a head length of 3 and 18 divisions around the axis.
                        meshBuilder.AddArrow((Point3D)startPoint, (Point3D)(startPoint + (dir * arrowLineThickness)), arrowMinArrowHeadSize, 3, 18);
                        
                        // The color index counts only the arrows actually drawn; past the end of
                        // the list, a default Color is used.
                        resultList.Add(CreateGeometry(meshBuilder, colors.Count <= i ? new Color() : colors[i]));
                        i++;
                    }
                }
            }

            return resultList;
        }

        protected override void UpdateGeometry()
        {
            if (isCompleteInit)
            {
                base.UpdateGeometry();
            }
        }
    }
}
