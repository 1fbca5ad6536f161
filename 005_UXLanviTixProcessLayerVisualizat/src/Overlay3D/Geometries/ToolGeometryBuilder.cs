/*
 * Builds the tool overlay. For each path position it places either the meshes of the objects below
 * the robot flange or, when there is no tool or the position uses an external TCP, a small cone,
 * all in one semi-transparent color. The constructor gathers the flange's child nodes, turns their
 * geometry into meshes, adds the cone, and only then allows rebuilds. Update takes the tool frame
 * and approach rotation from the first position, stores the positions and calls the base's
 * parameterless Update. BuildGeometry then poses the shared meshes once per position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using Caliburn.Micro;
using HelixToolkit.Wpf;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.GeometrySet;
using UX.LanviTix.ProcessLayer.Shared.Extensions.SimNode;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Matrix = TelveVo.Create3D.Matrix;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class ToolGeometryBuilder : PathDataGeometryBuilderBase, IToolGeometryBuilder
    {
        /// <summary>
        /// Extra rotation for the cone, taken by Update from the first position's approach axis;
        /// identity when there is none.
        /// </summary>
        private Matrix approachMatrix = Matrix.Identity;

        /// <summary>
        /// Nodes found below the flange during Init; when null, CreateToolMesh builds no mesh at
        /// all, not even the cone.
        /// </summary>
        private IList<IVisualObject> toolVisualObjects;
        /// <summary>
        /// Opacity given to the one brush used for every model.
        /// </summary>
        private double toolOpacity = 0.7;

        /// <summary>
        /// The mesh lists are created before Init because CreateToolMesh fills them, and
        /// IsCompleteInit is raised only after Init so the UpdateGeometry override skips rebuilds
        /// until the meshes exist.
        /// </summary>
        public ToolGeometryBuilder() : base(null, new List<Color> {Brushes.DarkGray.Color})
        {
            PositionFilter = new ZoomPositionsFilter(new FrameArrowHandler()) {ScaleFactor = 2, ArrowSpacing = 60};
            ToolMeshes = new List<MeshGeometry3D>();
            ConeMeshes = new List<MeshGeometry3D>();
            ManipulationTarget = IoC.Get<IJogViewModel>()?.JogManipulateViewModel.Target as
                IRobotTcpManipulationTarget;
            Init();
            IsCompleteInit = true;
            UpdateGeometry();
        }

        /// <summary>
        /// Only the first position sets the tool frame and approach rotation used for all
        /// positions, and a null list changes nothing. Without a snapper position, the current
        /// tool's world transform (or identity) is used with no approach rotation.
        /// </summary>
        public void Update(IList<IPosition> positions)
        {
            if (positions == null)
                return;

            Matrix toolMatrix;

            if (positions.Count > 0 && positions[0] is ISnapperPosition snapperPosition)
            {
                // A valid Tool property wins; otherwise the flange node's world transform serves
                // as the tool frame.
                var tool = snapperPosition.GetPropertyValueOrDefault<IRobotFrame>("Tool");
                toolMatrix = Utils.IsNotNullAndIsValid(tool)
                    ? tool.TransformationInWorld
                    : ManipulationTarget.RobotController.FlangeNode.TransformationInWorld;
                approachMatrix = GetApproachAxis(snapperPosition);
            }
            else
            {
                toolMatrix = ManipulationTarget.RobotController.CurrentTool?.TransformationInWorld ??
                             Matrix.Identity;
                approachMatrix = Matrix.Identity;
            }

            ToolMatrix = toolMatrix;
            PathData = positions;
            Update();
        }

        public IRobotTcpManipulationTarget ManipulationTarget { get; }

        /// <summary>
        /// Setting the opacity triggers a rebuild, which the override ignores until construction is
        /// complete.
        /// </summary>
        public double ToolOpacity
        {
            get => toolOpacity;
            set
            {
                toolOpacity = value;
                UpdateGeometry();
            }
        }

        /// <summary>
        /// Holds the cone mesh from CreateToolMesh, drawn for external-TCP positions and when there
        /// is no tool.
        /// </summary>
        protected IList<MeshGeometry3D> ConeMeshes { get; set; }

        /// <summary>
        ///     Gets or sets the tool component.
        /// </summary>
        /// <value>
        ///     The tool component.
        /// </value>
        protected ISimComponent ToolComponent { get; set; }

        /// <summary>
        ///     Gets the tool component transformation in world.
        /// </summary>
        /// <value>
        ///     The tool component transformation in world.
        /// </value>
        private Matrix ToolComponentTransformationInWorld => ToolComponent?.TransformationInWorld ?? Matrix.Identity;

        /// <summary>
        /// World frame of the tool, set by Update; BuildGeometry applies its inverse to the tool
        /// meshes.
        /// </summary>
        protected Matrix ToolMatrix { get; set; }
        protected IList<MeshGeometry3D> ToolMeshes { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is complete initialize.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is complete initialize; otherwise, <c>false</c>.
        /// </value>
        private bool IsCompleteInit { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance has a tool.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has no tool; otherwise, <c>false</c>.
        /// </value>
        private bool NoTool { get; set; }

        /// <summary>
        ///     Adds the children of visual object to the <see cref="IList&lt;IVisualObject&gt;" />.
        /// </summary>
        /// <returns></returns>
        protected virtual IList<IVisualObject> AddChildrenRecursive()
        {
            // Fills the list with the descendants of the controller's flange node; CreateToolMesh
            // treats an empty list as having no tool.
            var list = new List<IVisualObject>();
            SnapPrimitiveAction.AddChildrenRecursive(list, ManipulationTarget.Controller.FlangeNode, true);
            return list;
        }

        /// <summary>
        ///     Builds all necessary MeshGeometry3D objects to display the path target view as a tool.
        /// </summary>
        /// <param name="positions">The positions of the path.</param>
        /// <returns>
        ///     IList&lt;GeometryModel3D&gt;.
        /// </returns>
        protected override IList<GeometryModel3D> BuildGeometry(IList<IPosition> positions)
        {
            var geoms = new List<GeometryModel3D>();
            if (positions == null)
                return geoms;

            var color = colors[0];
            var brush = new SolidColorBrush(color) {Opacity = ToolOpacity};

            for (var i = 0; i < positions.Count; i++)
            {
                Matrix3D m3D;
                // A position gets the cone when there is no tool or its EXTERNALTCP property is
                // true; a missing property counts as false.
                var usesTcp = NoTool ||
                              positions[i] is ISnapperPosition snapperPosition && snapperPosition
                                  .GetPropertyValueOrDefaultValue(SnapperPropertyNames.EXTERNALTCP, false);
                if (usesTcp)
                {
                    // The cone has its tip at the origin and points along +Z, so this puts the tip
                    // on the position, turned by the approach rotation.
                    m3D = Matrix.ToMedia3D(positions[i].Position * approachMatrix);
                }
                else
                {
                    // The tool meshes are posed by the position combined with the inverse of
                    // ToolMatrix and the tool component's world transform; the approach rotation
                    // is not used here.
                    m3D = Matrix.ToMedia3D(positions[i].Position * ToolMatrix.Inverse() * ToolComponentTransformationInWorld);
                }

                // The same mesh instances and one brush are shared by all models; each model only
                // gets its own material object and transform.
                var meshes = usesTcp ? ConeMeshes : ToolMeshes;
                foreach (var mesh in meshes)
                {
                    var geometryModel3D = new GeometryModel3D
                    {
                        Geometry = mesh, Material = new DiffuseMaterial(brush)
                    };
                    geometryModel3D.Transform = new MatrixTransform3D(m3D);
                    geoms.Add(geometryModel3D);
                }
            }
            PathData = positions;
            return geoms;
        }

        /// <summary>
        ///     Copies the geometry sets.
        /// </summary>
        /// <param name="simNode">The sim node.</param>
        /// <returns>
        ///     IList&lt;IGeometrySet&gt;.
        /// </returns>
        protected virtual IList<IGeometrySet> CopyGeometrySets(ISimNode simNode)
        {
            return simNode.CopyGeometrySets();
        }

        /// <summary>
        ///     Merges the triangles.
        /// </summary>
        /// <param name="sets">The sets.</param>
        /// <returns>
        ///     IList&lt;ITriangleSet&gt;.
        /// </returns>
        protected virtual IList<ITriangleSet> MergeTriangles(IList<IGeometrySet> sets)
        {
            return sets.MergeTriangles();
        }

        protected override void UpdateGeometry()
        {
            if (IsCompleteInit)
                base.UpdateGeometry();
        }

        /// <summary>
        /// Turns the Approach Axis property into a rotation of the +Z cone: PlusX rotates 90
        /// degrees about Y and MinusZ 180 degrees. A missing property gives identity, and an
        /// unlisted value throws NotSupportedException.
        /// </summary>
        private static Matrix GetApproachAxis(ISnapperPosition snapperPosition)
        {
            var m = Matrix.Identity;
            var property = snapperPosition.GetProperty("Approach Axis");
            if (property != null)
                switch ((ToolDirection) property.Value)
                {
                    case ToolDirection.PlusZ:
                        break;
                    case ToolDirection.MinusZ:
                        m.RotateAbsY(180);
                        break;
                    case ToolDirection.PlusX:
                        m.RotateAbsY(90);
                        break;
                    case ToolDirection.MinusX:
                        m.RotateAbsY(-90);
                        break;
                    case ToolDirection.PlusY:
                        m.RotateAbsX(-90);
                        break;
                    case ToolDirection.MinusY:
                        m.RotateAbsX(90);
                        break;
                    default:
                        throw new NotSupportedException(property.Value +
                                                        " was not expected in enum " + nameof(ToolDirection));
                }

            return m;
        }

        /// <summary>
        ///     Creates the tool sim geometries.
        /// </summary>
        /// <param name="visualObject">The visual object.</param>
        private void AddGeometrySetsOfSimNodeToToolMeshes(IVisualObject visualObject)
        {
            // Objects that are not sim nodes add nothing. Each sim node overwrites ToolComponent,
            // so the last one visited supplies the component transform used in BuildGeometry.
            if (!(visualObject is ISimNode simNode))
                return;

            ToolComponent = simNode.Component;

            var sets = CopyGeometrySets(simNode);
            if (sets == null)
                return;

            // The triangles of all copied sets are merged, and each merged set becomes one tool
            // mesh.
            var mergedSets = MergeTriangles(sets);
            if (mergedSets == null)
                return;

            foreach (var triangleSet in mergedSets)
                ToolMeshes.Add(triangleSet.ToMeshGeometry3D());

            // The copied sets are deleted only after the meshes have been built from them.
            foreach (var geometrySet in sets)
                geometrySet?.ValidOrDefault()?.Delete();
        }

        private void CreateToolMesh()
        {
            if (toolVisualObjects == null)
                return;

            // NoTool becomes false whenever any visual object exists, even if none of them is a
            // sim node with geometry.
            NoTool = true;
            if (toolVisualObjects.Count > 0)
            {
                foreach (var toolVisualObject in toolVisualObjects)
                    AddGeometrySetsOfSimNodeToToolMeshes(toolVisualObject);

                NoTool = false;
            }

            var mb = new MeshBuilder();
            // A four-sided cone of radius 25, running from z = -150 to its tip at the origin.
            mb.AddCone(new Point3D(0, 0, -150), new Vector3D(0, 0, 1), 25, 0, 150, true, true, 4);
            ConeMeshes.Add(mb.ToMesh());
        }

        private void Init()
        {
            // The children must be gathered before CreateToolMesh, which reads toolVisualObjects.
            toolVisualObjects = AddChildrenRecursive();
            CreateToolMesh();
        }
    }
}
