/*
 * Keeps a path of positions and rebuilds a list of 3D models from it. UpdateGeometry clears
 * Geometries, runs the path through the optional PositionFilter, and then calls the derived
 * BuildGeometry. That method turns MeshBuilder output into models through CreateGeometry, using
 * the copied colors and Transparency. The constructor already runs one update, before any derived
 * constructor body, so overrides must cope with state that is not yet set up. Changing PathData
 * does not rebuild anything; call Update afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using Caliburn.Micro;
using HelixToolkit.Wpf;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable;
using Matrix = TelveVo.Create3D.Matrix;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public abstract class PathDataGeometryBuilderBase
    {
        #region Fields

        private IApplication application;
        private IList<IPosition> pathData;
        private double pathLength;
        private Matrix? transformationToWorld;
        /// <summary>
        /// A private copy of the constructor's colors, so later changes to the caller's list have
        /// no effect.
        /// </summary>
        protected readonly IList<Color> colors;

        #endregion

        #region Construction

        protected PathDataGeometryBuilderBase(IList<IPosition> pathData, IList<Color> colors)
        {
            if (colors == null)
            {
                throw new ArgumentNullException("Colors");
            }

            PathData = pathData;

            var newColors = new List<Color>();
            newColors.AddRange(colors);
            this.colors = newColors;

            // Runs the virtual UpdateGeometry while derived fields are still unset.
            Update();
        }

        #endregion

        #region Properties

        public IList<GeometryModel3D> Geometries { get; } = new List<GeometryModel3D>();

        /// <summary>
        /// Resolved from the Caliburn.Micro IoC container on first access, then cached.
        /// </summary>
        public IApplication Application => application ?? (application = IoC.Get<IApplication>());

        public IList<IPosition> PathData
        {
            get { return pathData; }
            protected set
            {
                pathData = value;
                // Zero marks the cached length as stale so that PathLength recomputes it.
                pathLength = 0;
            }
        }

        public double PathLength
        {
            get
            {
                // Sums the distances between consecutive points, without the world transform. For
                // example, (0,0,0), (3,4,0), (3,4,12) give 5 + 13 = 18. A total of 0 is recomputed
                // on every read.
                if (!PathData.IsNullOrEmpty() && pathLength <= 0)
                {
                    for (var index = 0; index < PathData.Count - 1; index++)
                    {
                        pathLength += (PathData[index].Position.GetP() - PathData[index + 1].Position.GetP()).Length;
                    }
                }

                return pathLength;
            }
        }

        public IPositionFilter PositionFilter { get; set; }

        public Matrix? TransformationToWorld
        {
            get { return transformationToWorld; }
            set
            {
                // The setter also keeps the filter's copy in step with this value.
                if (transformationToWorld == value)
                {
                    return;
                }

                transformationToWorld = value;

                if (PositionFilter != null)
                {
                    PositionFilter.TransformationToWorld = transformationToWorld;
                }
            }
        }

        public double Transparency { get; set; }

        #endregion

        #region Methodes

        public void Update()
        {
            UpdateGeometry();
        }

        /// <summary>
        /// Only swaps the data; the geometry stays as it is until Update runs.
        /// </summary>
        internal void Update(IList<IPosition> pathData)
        {
            PathData = pathData;
        }

        #endregion

        #region Callback methodes

        protected abstract IList<GeometryModel3D> BuildGeometry(IList<IPosition> positions);

        protected virtual GeometryModel3D CreateGeometry(MeshBuilder meshBuilder, Color color)
        {
            if (meshBuilder == null)
            {
                return null;
            }

            if (meshBuilder.Positions != null && meshBuilder.Positions.Count > 0)
            {
                var mesh = meshBuilder.ToMesh();

                var solidColorBrush = new SolidColorBrush(color);
                // A Transparency of 0.25 gives an opacity of 0.75; the value is read at build
                // time, so set it before updating.
                solidColorBrush.Opacity = 1 - Transparency;
                var material = new MaterialGroup();
                material.Children.Add(new DiffuseMaterial(solidColorBrush));
                material.Children.Add(new EmissiveMaterial(solidColorBrush));
                
                // The same material is used front and back so the mesh shows from both sides, and
                // the emissive part adds the color independently of the scene lights.
                return new GeometryModel3D
                {
                    Geometry = mesh,
                    Material = material,
                    BackMaterial = material
                };
            }

            // Builders with no vertices yield null.
            return null;
        }

        protected virtual void UpdateGeometry()
        {
            if (PathData == null)
            {
                // Returns before clearing, so the previous geometry stays in place.
                return;
            }

            Geometries.Clear();

            var points = PathData;

            if (PositionFilter != null)
            {
                points = PositionFilter.Filter(points);
            }

            var geometries = BuildGeometry(points);
            foreach (var geometry in geometries)
            {
                Geometries.Add(geometry);
            }
        }

        #endregion
    }
}
