/*
 * Builds the 3D mesh of one controller's cell space and keeps it current. The mesh is made of four
 * triangle sets: a top face at ZMax, a bottom face at ZMin, side walls between them, and a base
 * plane at z = 0, all built from the corners in convex-hull order. The constructor pulls its
 * services from the Caliburn IoC container, reads the monitoring state, builds the geometry and
 * then subscribes to events. Every height, corner or monitoring event for the same controller
 * clears the feature and rebuilds all four sets. Dispose unsubscribes and deletes the feature,
 * once only.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration._3D.Interfaces;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.CellSpace
{
    public sealed class CellSpaceGeometryAdapter : IDisposable
    {
        private const string GeometryName = "CellSpaceGeometry";
        private readonly ICellSpaceAppServiceOptionProxy appService;
        private readonly ISafetyCellSpaceGeometryFeature cellGeometryFeature;
        private readonly ICellSpaceFeatureMaterial cellSpaceMaterials;
        private readonly string controllerId;
        private readonly IRenderService renderService;
        private readonly ISafeMonitoringAppServiceOptionProxy safeMonitoringService;
        /// <summary>
        /// The four triangle sets are replaced on each rebuild. If the option has never evaluated
        /// true, they are still null.
        /// </summary>
        private ITriangleSet baseTriangleSet;
        private ITriangleSet bottomTriangleSet;
        private bool disposed;
        private bool safeMonitoringEnabled;
        private ITriangleSet topTriangleSet;
        private ITriangleSet wallTriangleSet;

        /// <summary>
        /// Every proxy, render and material service must be resolvable through IoC before this
        /// runs.
        /// </summary>
        public CellSpaceGeometryAdapter(ISafetyCellSpaceGeometryFeature cellGeometryFeature)
        {
            this.cellGeometryFeature = cellGeometryFeature;
            controllerId = this.cellGeometryFeature.ControllerId;
            this.cellGeometryFeature.Name = GeometryName;
            appService = IoC.Get<ICellSpaceAppServiceOptionProxy>();
            renderService = IoC.Get<IRenderService>();
            safeMonitoringService = IoC.Get<ISafeMonitoringAppServiceOptionProxy>();
            cellSpaceMaterials = IoC.Get<ICellSpaceFeatureMaterial>();
            // The state is read before CreateTriangleSpace, because SetMaterials depends on it.
            safeMonitoringEnabled = safeMonitoringService.GetMonitoringState(controllerId);

            CreateTriangleSpace();
            AddListeners();
        }

        /// <summary>
        /// The disposed flag makes a second call a no-op, so the feature is deleted and the
        /// handlers removed only once.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                safeMonitoringService.MonitoringChanged -= SafeMonitoringChanged;
                appService.CellSpaceHeightChanged -= AppService_CellSpaceHeightChanged;
                appService.CornerAdded -= AppService_CornerAdded;
                appService.CornerDeleted -= AppService_CornerDeleted;
                appService.CornerPositionChanged -= AppService_CornerPositionChanged;
                cellGeometryFeature.DeleteFeature();
            }

            disposed = true;
        }

        private void AddListeners()
        {
            safeMonitoringService.MonitoringChanged += SafeMonitoringChanged;
            appService.CellSpaceHeightChanged += AppService_CellSpaceHeightChanged;
            appService.CornerAdded += AppService_CornerAdded;
            appService.CornerDeleted += AppService_CornerDeleted;
            appService.CornerPositionChanged += AppService_CornerPositionChanged;
        }

        /// <summary>
        /// Each corner gives three points at its X/Y: one at ZMax, one at z = 0 and one at ZMin. A
        /// point within 0.1 of one already in its set is skipped. The wall set gets each top point
        /// followed by its bottom point, so for corners A, B and C its points are A-top 0, A-bottom
        /// 1, B-top 2, B-bottom 3, C-top 4, C-bottom 5. DrawWalls relies on this even/odd layout.
        /// </summary>
        private void AddPointsToTriangleSets()
        {
            ICellSpaceDto cellSpaceDto = appService.GetCellSpaceDto(controllerId);
            var cornerDtos = appService.GetCornerDtosSortedForConvexHull(controllerId);

            foreach (ICellSpaceCornerDto cornerDto in cornerDtos)
            {
                var topVector = new Vector3(cornerDto.XCoordinate.Value, cornerDto.YCoordinate.Value, cellSpaceDto.ZMax.Value);
                var baseVector = new Vector3(cornerDto.XCoordinate.Value, cornerDto.YCoordinate.Value, 0);
                var bottomVector = new Vector3(cornerDto.XCoordinate.Value, cornerDto.YCoordinate.Value, cellSpaceDto.ZMin.Value);

                // Skipping near-duplicates also keeps exact duplicates out. That lets IndexOf in
                // the drawing methods return each point's own position.
                if (!topTriangleSet.Points.Any(existingVector => existingVector.EqualsThreshold(topVector, 0.1)))
                {
                    topTriangleSet.AddPoint(topVector);
                    wallTriangleSet.AddPoint(topVector);
                }

                if (!bottomTriangleSet.Points.Any(existingVector => existingVector.EqualsThreshold(bottomVector, 0.1)))
                {
                    wallTriangleSet.AddPoint(bottomVector);
                    bottomTriangleSet.AddPoint(bottomVector);
                }

                if (!baseTriangleSet.Points.Any(existingVector => existingVector.EqualsThreshold(baseVector, 0.1)))
                {
                    baseTriangleSet.AddPoint(baseVector);
                }
            }
        }

        /// <summary>
        /// The proxy's events cover all controllers, so each handler ignores events that name
        /// another controllerId.
        /// </summary>
        private void AppService_CellSpaceHeightChanged(object sender, CellSpaceEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            RecreateTriangleSet();
        }

        private void AppService_CornerAdded(object sender, CellSpaceCornerEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            RecreateTriangleSet();
        }

        private void AppService_CornerDeleted(object sender, CellSpaceCornerEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            RecreateTriangleSet();
        }

        private void AppService_CornerPositionChanged(object sender, CellSpaceCornerEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            RecreateTriangleSet();
        }

        /// <summary>
        /// When the option is off for this controller, the method returns early, and after
        /// RecreateTriangleSet the feature is left empty. The order matters: points must exist
        /// before triangles index them, then materials are set, then the visual object is rebuilt
        /// and a render is requested.
        /// </summary>
        private void CreateTriangleSpace()
        {
            if (!appService.EvaluateOption(controllerId))
            {
                return;
            }

            wallTriangleSet = cellGeometryFeature.CreateTriangleSet();
            topTriangleSet = cellGeometryFeature.CreateTriangleSet();
            bottomTriangleSet = cellGeometryFeature.CreateTriangleSet();
            baseTriangleSet = cellGeometryFeature.CreateTriangleSet();

            AddPointsToTriangleSets();
            DrawHorizontalLevels();
            DrawWalls();
            SetMaterials();

            cellGeometryFeature.VisualObject.Rebuild();
            renderService.RequestRender();
        }

        /// <summary>
        /// Each face is fan-triangulated from point 0. Every point except the first and the last
        /// adds the triangle (0, i, i+1), so four points give (0,1,2) and (0,2,3). Each triangle is
        /// also added with reversed winding, so the face shows from both sides. The fan covers the
        /// polygon because the points come in convex-hull order.
        /// </summary>
        private void DrawHorizontalLevels()
        {
            foreach (Vector3 vector in topTriangleSet.Points)
            {
                int index = topTriangleSet.Points.IndexOf(vector);

                if (index != 0 && index != topTriangleSet.PointCount - 1)
                {
                    topTriangleSet.AddTriangle(0, index, index + 1);
                    topTriangleSet.AddTriangle(0, index + 1, index);
                }
            }

            foreach (Vector3 vector in bottomTriangleSet.Points)
            {
                int index = bottomTriangleSet.Points.IndexOf(vector);

                if (index != 0 && index != bottomTriangleSet.PointCount - 1)
                {
                    bottomTriangleSet.AddTriangle(0, index, index + 1);
                    bottomTriangleSet.AddTriangle(0, index + 1, index);
                }
            }

            foreach (Vector3 vector in baseTriangleSet.Points)
            {
                int index = baseTriangleSet.Points.IndexOf(vector);

                if (index != 0 && index != baseTriangleSet.PointCount - 1)
                {
                    baseTriangleSet.AddTriangle(0, index, index + 1);
                    baseTriangleSet.AddTriangle(0, index + 1, index);
                }
            }
        }

        /// <summary>
        /// An even index is a corner's top point and the next odd index is its bottom point. With
        /// six points, i = 0 adds (2,0,1), which is B-top, A-top, A-bottom. i = 3 adds (1,3,2),
        /// which is A-bottom, B-bottom, B-top. Together they close the A–B side. At the ends the
        /// neighbour wraps around: i = 4 uses 0, and i = 1 uses the last index, 5, so the side from
        /// the last corner back to the first is closed too. Both windings are added.
        /// </summary>
        private void DrawWalls()
        {
            foreach (Vector3 vector in wallTriangleSet.Points)
            {
                int index = wallTriangleSet.Points.IndexOf(vector);
                int lowerVectorIndex;
                int upperVectorIndex;

                if (index % 2 == 0)
                {
                    var lastIndex = wallTriangleSet.PointCount - 2;

                    lowerVectorIndex = index + 2 <= lastIndex ? index + 2 : 0;
                    upperVectorIndex = index + 1;
                }
                else
                {
                    var lastIndex = wallTriangleSet.PointCount - 1;

                    lowerVectorIndex = index - 2 >= 1 ? index - 2 : lastIndex;
                    upperVectorIndex = index - 1;
                }

                wallTriangleSet.AddTriangle(lowerVectorIndex, index, upperVectorIndex);
                wallTriangleSet.AddTriangle(upperVectorIndex, index, lowerVectorIndex);
            }
        }

        /// <summary>
        /// The old sets are cleared first, so a rebuild replaces the geometry instead of piling
        /// onto it.
        /// </summary>
        private void RecreateTriangleSet()
        {
            cellGeometryFeature.ClearGeometry();
            CreateTriangleSpace();
        }

        /// <summary>
        /// The new state is stored before the rebuild, because SetMaterials reads
        /// safeMonitoringEnabled.
        /// </summary>
        private void SafeMonitoringChanged(object sender, SafeMonitoringEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            safeMonitoringEnabled = e.NewMonitoringState;

            RecreateTriangleSet();
        }

        /// <summary>
        /// With monitoring on, the top, bottom and walls get the valid or invalid material
        /// depending on whether a convex hull is possible. With monitoring off, they get the
        /// ignored material. The base plane always uses its own material.
        /// </summary>
        private void SetMaterials()
        {
            var convexHullIsPossible = appService.IsConvexHullPossible(controllerId);

            if (safeMonitoringEnabled)
            {
                topTriangleSet.Material = convexHullIsPossible ? cellSpaceMaterials.WallMaterialValid : cellSpaceMaterials.WallMaterialInvalid;
                bottomTriangleSet.Material = convexHullIsPossible ? cellSpaceMaterials.WallMaterialValid : cellSpaceMaterials.WallMaterialInvalid;
                wallTriangleSet.Material = convexHullIsPossible ? cellSpaceMaterials.WallMaterialValid : cellSpaceMaterials.WallMaterialInvalid;
            }
            else
            {
                topTriangleSet.Material = cellSpaceMaterials.WallMaterialIgnored;
                bottomTriangleSet.Material = cellSpaceMaterials.WallMaterialIgnored;
                wallTriangleSet.Material = cellSpaceMaterials.WallMaterialIgnored;
            }

            baseTriangleSet.Material = cellSpaceMaterials.BasePlaneMaterial;
        }
    }
}
