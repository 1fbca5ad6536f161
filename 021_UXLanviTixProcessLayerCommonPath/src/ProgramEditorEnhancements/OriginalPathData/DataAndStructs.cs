/*
 * Holds a taught path in a serializable form that survives moving parts: each position is stored
 * in the local frame of the scene node it was taught on, and that node is identified by component
 * and node name. Extract converts a live ISnapperSegment into this form by applying the inverse of
 * the node's world transformation. ToSnapperSegment goes the other way, after
 * UpdateTrafoToWorldInEveryPosition has fetched each node's current world transformation.
 * OriginalPathData bundles the segments and path-level properties for DataContract serialization,
 * and OriginalSnapperProperty limits stored values to a fixed set of types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData
{
    /// <summary>
    /// A value type whose two members are list references, so a copy returned by a property getter
    /// still shares, and can modify, the same lists.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OriginalSegment))]
    [KnownType(typeof(OriginalSnapperProperty))]
    public struct OriginalPathData
    {
        [DataMember]
        public IList<IOriginalSnapperProperty> Properties { get; set; }
        [DataMember]
        public IList<IOriginalSegment> Segments { get; set; }
    }

    /// <summary>
    /// A single taught point: PositionInReference is in the node frame, and TrafoPartToWold is the
    /// node's world transformation as last resolved for this point.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OriginalSnapperProperty))]
    public class OriginalPosition : IOriginalPosition
    {
        public OriginalPosition()
        {
            SurfaceNormals = new List<Vector3>();
            Properties = new List<IOriginalSnapperProperty>();
        }

        [DataMember]
        public Vector3 PositionInReference { get; set; }

        /// <summary>
        /// Normals are kept as directions and converted with TransformDirection rather than as
        /// points.
        /// </summary>
        [DataMember]
        public IList<Vector3> SurfaceNormals { get; set; }

        [DataMember]
        public String ComponentName { get; set; }

        [DataMember]
        public String NodeName { get; set; }

        [DataMember]
        public Matrix TrafoPartToWold { get; set; }

        [DataMember]
        public IList<IOriginalSnapperProperty> Properties { get; set; }
    }

    [DataContract]
    [KnownType(typeof(OriginalPosition))]
    [KnownType(typeof(OriginalSnapperProperty))]
    public class OriginalSegment : IOriginalSegment
    {
        private IApplication _application;

        public OriginalSegment()
        {
            Positions = new List<IOriginalPosition>();
            Properties = new List<IOriginalSnapperProperty>();
        }

        [DataMember]
        public IList<IOriginalPosition> Positions { get; set; }

        [DataMember]
        public IList<IOriginalSnapperProperty> Properties { get; set; }

        /// <summary>
        /// Rebuilds a live segment. It refreshes each position's world transformation, re-resolves
        /// the scene node, transforms the stored local point back into world space, and copies the
        /// normals and cloned properties. A position whose component or node cannot be found gets a
        /// null Node and uses the transformation already stored with it.
        /// </summary>
        public ISnapperSegment ToSnapperSegment(ISnapperPath snapperPath)
        {
            UpdateTrafoToWorldInEveryPosition();
            ISimNode lastNode = null;
            IList<ISnapperPosition> snapperPositions =
                new List<ISnapperPosition>();

            foreach (var originalPosition in Positions)
            {
                // Node lookup is cached between consecutive positions. A new component name
                // triggers a search of the whole world, a different node on the same component
                // triggers a search only inside that component, and matching names reuse lastNode.
                // Names compare case-insensitively.
                if (lastNode == null ||
                    !lastNode.Component.Name.Equals(originalPosition.ComponentName,
                        StringComparison.OrdinalIgnoreCase))
                {
                    lastNode = Application.World?.FindComponent(originalPosition.ComponentName)?
                        .FindNode(originalPosition.NodeName);
                }
                else if (!lastNode.Name.Equals(originalPosition.NodeName,
                    StringComparison.OrdinalIgnoreCase))
                {
                    lastNode = lastNode.Component.FindNode(originalPosition.NodeName);
                }

                // Only the translation of an identity matrix is set, so the resulting position
                // carries no orientation. Example: a point stored at (10,0,0) on a node now at
                // world offset (0,5,0) with no rotation becomes (10,5,0).
                var positionInPart = Matrix.Identity;
                positionInPart.SetP(Matrix.Transform(originalPosition.TrafoPartToWold,
                    originalPosition.PositionInReference));

                ISnapperPosition snapperPosition = new SnapperPosition
                {
                    Node = lastNode,
                    Position = positionInPart
                };

                foreach (var originalSurfaceNormal in originalPosition.SurfaceNormals)
                {
                    snapperPosition.SurfaceNormals.Add(Vector3.TransformDirection(originalSurfaceNormal,
                        originalPosition.TrafoPartToWold));
                }

                foreach (var originalSnapperProperty in originalPosition.Properties)
                {
                    // Each stored property is added as a clone instead of being shared with the
                    // live segment.
                    snapperPosition.Properties.Add(originalSnapperProperty.Clone());
                }

                snapperPositions.Add(snapperPosition);
            }

            ISnapperSegment snapperSegment = new SnapperSegment(snapperPath, snapperPositions);
            foreach (var originalSnapperProperty in Properties)
            {
                snapperSegment.Properties.Add(originalSnapperProperty.Clone());
            }

            return snapperSegment;
        }

        /// <summary>
        /// Walks the positions in order with a running cache of the last resolved component, node
        /// and transformation, so a run of positions on the same node costs one lookup. Example:
        /// positions on A/n1, A/n1 and B/n2 lead to two world searches.
        /// </summary>
        public void UpdateTrafoToWorldInEveryPosition()
        {
            var lastComponentName = "";
            var lastNodeName = "";
            var lastTrafo = Matrix.Identity;
            foreach (var originalPosition in Positions)
            {
                UpdateTrafoToWorldInPosition(originalPosition, ref lastComponentName, ref lastNodeName,
                    ref lastTrafo);
            }
        }

        private IApplication Application
        {
            get
            {
                _application = _application ?? IoC.Get<IApplication>();
                return _application;
            }
        }

        private void UpdateTrafoToWorldInPosition(IOriginalPosition pos, ref String lastComponent,
            ref String lastNode, ref Matrix trafoToWorldLastNode)
        {
            // Positions without a component or node name keep the transformation they already hold
            // and leave the cache unchanged.
            if (String.IsNullOrEmpty(pos.ComponentName) || String.IsNullOrEmpty(pos.NodeName))
            {
                return;
            }

            if (lastComponent.Equals(pos.ComponentName, StringComparison.OrdinalIgnoreCase) &&
                lastNode.Equals(pos.NodeName, StringComparison.OrdinalIgnoreCase))
            {
                pos.TrafoPartToWold = trafoToWorldLastNode;
                return;
            }

            var simNode = Application.World?.FindComponent(pos.ComponentName)?.FindNode(pos.NodeName);

            // If the node is missing or invalid, the position keeps its stored transformation and
            // the cache stays on the previous node.
            if (Utils.IsNotNullAndIsValid(simNode))
            {
                trafoToWorldLastNode = simNode.TransformationInWorld;
                pos.TrafoPartToWold = trafoToWorldLastNode;
                lastComponent = pos.ComponentName;
                lastNode = pos.NodeName;
            }
        }


        /// <summary>
        /// Appends to the existing Positions and Properties instead of replacing them, so calling
        /// it on a filled segment adds to its contents; OriginalPath.Extract calls it on a new
        /// segment.
        /// </summary>
        public void Extract(ISnapperSegment snapperSegment)
        {
            // Only properties that implement IOriginalSnapperProperty are kept; all other snapper
            // properties are dropped from the stored form.
            foreach (var originalSnapperProperty in snapperSegment.Properties
                .Where(prop => prop is IOriginalSnapperProperty)
                .Select(prop => prop as IOriginalSnapperProperty))
            {
                Properties.Add(originalSnapperProperty.Clone() as IOriginalSnapperProperty);
            }

            foreach (var snapperPosition in snapperSegment.Positions)
            {
                var transformationInWorld = Matrix.Identity;
                var invPos = Matrix.Identity;
                var nodeName = "";
                var componentName = "";

                // Without a valid node, identity transforms and empty names are used, so the point
                // is stored in world coordinates and UpdateTrafoToWorldInPosition later skips it.
                if (Utils.IsNotNullAndIsValid(snapperPosition.Node))
                {
                    transformationInWorld = snapperPosition.Node.TransformationInWorld;
                    invPos = transformationInWorld.Inverse();
                    nodeName = snapperPosition.Node.Component.Name;
                    componentName = snapperPosition.Node.Name;
                }


                // nodeName holds the component name and componentName holds the node name, so
                // ComponentName and NodeName end up with the correct values. PositionInReference
                // is the world point expressed in the node frame: with the node at offset (0,5,0)
                // and no rotation, a point at (10,5,0) is stored as (10,0,0).
                IOriginalPosition originalPos = new OriginalPosition
                {
                    TrafoPartToWold = transformationInWorld,
                    PositionInReference = Matrix.Transform(invPos, snapperPosition.Position.GetP()),
                    ComponentName = nodeName,
                    NodeName = componentName
                };

                foreach (var surfaceNormal in snapperPosition.SurfaceNormals)
                {
                    originalPos.SurfaceNormals.Add(Vector3.TransformDirection(surfaceNormal, invPos));
                }

                foreach (var originalPositionProperty in snapperPosition.Properties
                    .Where(prop => prop is IOriginalSnapperProperty)
                    .Select(prop => prop as IOriginalSnapperProperty))
                {
                    originalPos.Properties.Add(originalPositionProperty.Clone() as IOriginalSnapperProperty);
                }

                Positions.Add(originalPos);
            }
        }
    }

    [DataContract]
    [KnownType(typeof(Vector3))]
    [KnownType(typeof(Matrix))]
    [KnownType(typeof(UxProperty<SnapperSegmentCache>))]
    [KnownType(typeof(SnapperSegmentCache))]
    public class OriginalSnapperProperty : IOriginalSnapperProperty
    {
        [DataMember] private object _value;

        /// <summary>
        /// These flags are fixed: the property always reports itself as temporary and hidden, and
        /// assignments to them are ignored.
        /// </summary>
        public bool IsTemporary
        {
            get { return true; }
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        public bool IsVisible
        {
            get { return false; }
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        [DataMember]
        public string Name { get; set; }

        public object Value
        {
            get { return _value; }
            // Accepts primitives, string, Vector3, Matrix and SnapperSegmentCache, and throws
            // ArgumentException for any other type. A null assignment is ignored and keeps the
            // previous value.
            set
            {
                if (value != null)
                {
                    Type type = value.GetType();
                    if (type.IsPrimitive || type == typeof(string) || type == typeof(Vector3) ||
                        type == typeof(Matrix) || type == typeof(SnapperSegmentCache))
                    {
                        _value = value;
                    }
                    else
                    {
                        throw new ArgumentException(
                            "OriginalSnapperProperty can only be used for primitives, strings and Vector3.");
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new instance with the same name and value; the value goes through the type
        /// check in the setter again.
        /// </summary>
        public ISnapperProperty Clone()
        {
            return new OriginalSnapperProperty {Name = Name, Value = Value};
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
