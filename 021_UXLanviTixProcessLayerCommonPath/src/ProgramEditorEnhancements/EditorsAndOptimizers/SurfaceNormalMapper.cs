namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Caliburn.Micro;

    using global::Landalia.Logging;

    using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;
    using UX.LanviTix.ProcessLayer.Shared;
    using UX.LanviTix.ProcessLayer.Shared.Extensions;
    using UX.LanviTix.ProcessLayer.Shared.Utilities;

    using TelveVo.Create3D;
    using TelveVo.UX.PathSnapper;

    #endregion

    /// <summary>
    /// Maps normals on a path to the filtered positions. Computes normals if original path doesn't contain normals. 
    /// </summary>
    public class SurfaceNormalMapper : IPathFilter, IPathSnapperStage
    {
        #region Static Fields

        /// <summary>
        /// The logger for this class.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SurfaceNormalMapper>();

        #endregion

        #region Fields

        /// <summary>
        /// Collects the positions that have no surface normal, so that one console message lists
        /// them all at the end of a run.
        /// </summary>
        private readonly MessageHelper messageHelper;

        /// <summary>
        /// Distance the ray origin is moved along the path tangent, away from a segment's first or
        /// last point, so that the ray does not start exactly at the segment end.
        /// </summary>
        private readonly double distMoveAwayFromSegementEnd = 0.1;

        /// <summary>
        /// Distance the ray origin is lifted along the normal bisector; it is also the ray length
        /// for large angles, and 1.5 times it for small angles.
        /// </summary>
        private readonly double distMoveRayOriginInNormalDirection = 1;

        /// <summary>
        /// Normal pairs whose angle is below this (30 degrees) take the small-angle mapping; all
        /// others take the large-angle mapping.
        /// </summary>
        private readonly double limitAngle = Math.PI / 6;

        private IApplication _application;

        private IWindow3D _mainWindow;

        /// <summary>
        /// Left/right choice carried over from the last small-angle mapping that hit something; it
        /// is reused when neither ray hits or no path direction exists. It starts with left at 1
        /// and right at 0.
        /// </summary>
        private int lastIndexLeftNormal = 1;

        private int lastIndexRightNormal;

        private int messageHasBeenSend;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SurfaceNormalMapper"/> class.
        /// </summary>
        public SurfaceNormalMapper()
        {
            this.messageHelper = new MessageHelper(Properties.Resources.SurfaceNormalMapperWithoutNormal, Logger);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the application.
        /// </summary>
        private IApplication Application
        {
            get
            {
                // Resolved lazily through the IoC container on first use, so building the mapper
                // does not require the application to be registered yet.
                this._application = this._application ?? IoC.Get<IApplication>();
                return this._application;
            }
        }

        /// <summary>
        /// Gets the main windows.
        /// </summary>
        private IWindow3D MainWindow
        {
            get
            {
                this._mainWindow = this._mainWindow ?? this.Application.MainWindow;

                return this._mainWindow;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Filters the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="snapperFocus">The snapper focus.</param>
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            // If path or its filtered segments are null or there are no segments, nothing is to do here.
            if (path == null)
            {
                return;
            }

            // The focus may be null; both segments then stay null and the extra focused-segment
            // pass below is skipped.
            var origSeg = snapperFocus?.OriginalFocusedSegment;
            var filteredSeg = snapperFocus?.FilteredFocusedSegment;

            // Before each snapping process, the number of messages to send must be reset to 0.
            this.messageHasBeenSend = 0;

            // Original positions must get their left/right index properties first, because the
            // filtered pass looks them up to copy the matching normals.
            this.MapSurfaceNormalsForOriginalPositions(path.OriginalSegments);
            this.AttachNormalsToFiltered(path.OriginalSegments, path.FilteredSegments);

            // If additional segment is provided, attach the normals to that segment
            if (origSeg != null && filteredSeg != null && !path.OriginalSegments.Contains(origSeg)
                && !path.FilteredSegments.Contains(filteredSeg))
            {
                IList<ISnapperSegment> origSigList = new List<ISnapperSegment> { origSeg };
                IList<ISnapperSegment> filtSigList = new List<ISnapperSegment> { filteredSeg };
                this.MapSurfaceNormalsForOriginalPositions(origSigList);
                this.AttachNormalsToFiltered(origSigList, filtSigList);
            }

            // Published once per Filter call, after all segments, so that missing normals appear
            // together in one message.
            this.messageHelper.PublishOnConsole();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether two normales lists are equal at one point.
        /// </summary>
        /// <param name="normalListFilt">The normal list from filtered segments</param>
        /// <param name="normalListOrig">The normal list from original segments</param>
        /// <returns><c>True</c> if the normals are equal, <c>False</c> if not.</returns>
        private bool AreNormalListsEqual(IList<Vector3> normalListFilt, IList<Vector3> normalListOrig)
        {
            // Lists of different length never count as equal. Elements are compared pairwise by
            // index with a tolerance, so the order of the normals matters.
            if (normalListFilt.Count == normalListOrig.Count)
            {
                for (int j = 0; j < normalListFilt.Count; j++)
                {
                    if (!normalListFilt[j].EqualsThreshold(normalListOrig[j]))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Attaches the normal properties to the <see cref="ISnapperPropertyContainer"/>.
        /// If the <see cref="ISnapperProperty"/> already exists, the value is updated.
        /// </summary>
        /// <param name="pos">The position that needs the properties</param>
        /// <param name="originalPositions">True if this positions is from an original segment, false if not</param>
        /// <param name="indexLeftNormal">The index of the surface normal "left" [0,1] to choose</param>
        /// <param name="indexRightNormal">The index of the surface normal "right" [0,1] to choose</param>
        private void AttachNormalProperties(ISnapperPosition pos, bool originalPositions, int indexLeftNormal, int indexRightNormal)
        {
            // Original positions only store which index is left or right. Filtered positions store
            // the chosen normal vectors themselves.
            if (originalPositions)
            {
                var leftIndexProp = pos.GetProperty(SnapperPropertyNames.NormalLeftIndexPropertyName);
                if (leftIndexProp == null)
                {
                    pos.Properties.Add(new OriginalSnapperProperty() { Name = SnapperPropertyNames.NormalLeftIndexPropertyName, Value = indexLeftNormal });
                }
                else
                {
                    leftIndexProp.Value = indexLeftNormal;
                }

                var rightIndexProp = pos.GetProperty(SnapperPropertyNames.NormalRightIndexPropertyName);
                if (rightIndexProp == null)
                {
                    pos.Properties.Add(new OriginalSnapperProperty() { Name = SnapperPropertyNames.NormalRightIndexPropertyName, Value = indexRightNormal });
                }
                else
                {
                    rightIndexProp.Value = indexRightNormal;
                }
            }
            else
            {
                pos.SetPropertyValue(SnapperPropertyNames.SurfaceNormalLPropertyName, pos.SurfaceNormals[indexLeftNormal]);
                pos.SetPropertyValue(SnapperPropertyNames.SurfaceNormalRPropertyName, pos.SurfaceNormals[indexRightNormal]);
            }
        }

        /// <summary>
        /// Attaches the normals to the filtered segments.
        /// </summary>
        /// <param name="originalSegments">The original segments.</param>
        /// <param name="filteredSegments">The filtered segments.</param>
        private void AttachNormalsToFiltered(IList<ISnapperSegment> originalSegments, IList<ISnapperSegment> filteredSegments)
        {
            // Direction used when no tangent can be derived yet. It is carried across segments and
            // positions, so a degenerate point inherits the last direction found.
            Vector3 lastKnownPathDirection = new Vector3(1, 0, 0);
            for (int i = 0; i < originalSegments.Count && i < filteredSegments.Count; i++)
            {
                var origSeg = originalSegments[i];
                var filtSeg = filteredSegments[i];
                // The search in the original list restarts at 0 for each segment and only moves
                // forward within it, because filtered positions keep the original order.
                int indexInOrigList = 0;

                for (int j = 0; j < filtSeg.Positions.Count; j++)
                {
                    // This is the filtered position, despite its name; the normals are written
                    // onto it.
                    var origPosition = filtSeg.Positions[j];
                    this.GetNormalIndizes(origPosition, origSeg.Positions, ref indexInOrigList, out int indexLeft, out int indexRight);

                    // No matching original position carries index properties, so this filtered
                    // position is mapped on its own, with ray casts.
                    if (indexLeft == -1 || indexRight == -1)
                    {
                        this.MapSurfaceNormalsForPosition(filtSeg.Positions, j, -1, false, ref lastKnownPathDirection);
                    }
                    else
                    {
                        origPosition.SetPropertyValue(SnapperPropertyNames.SurfaceNormalLPropertyName, origPosition.SurfaceNormals[indexLeft]);
                        origPosition.SetPropertyValue(SnapperPropertyNames.SurfaceNormalRPropertyName, origPosition.SurfaceNormals[indexRight]);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the ray origin. For the case that it is not evident that the normal on the right or left side is
        /// the correct one <see cref="MapSurfaceNormalsForBigNormalAngles"/>) one ray origin is created, elsewhere two.
        /// </summary>
        /// <param name="pos">The position itself.</param>
        /// <param name="pathDirection">The tangent of the path.</param>
        /// <param name="positionInSegment">The index of the position within the segment</param>
        /// <returns>Returns the ray origin.</returns>
        private Matrix CalcRayOrigin(ISnapperPosition pos, Vector3 pathDirection, PositionInSegment positionInSegment)
        {
            var rayOrigin = Matrix.Identity;
            // The bisector of the two normals points away from the surface at a crease. Starting a
            // ray on it and aiming it back along its negative hits the geometry near the point.
            // This needs at least two normals.
            var normalAngleBisector = pos.SurfaceNormals[0] + pos.SurfaceNormals[1];
            normalAngleBisector.Normalize();

            switch (positionInSegment)
            {
                case PositionInSegment.Start:
                    // At the start the origin is moved forward along the path, and at the end
                    // backward, so the ray lands inside the segment and not past its end.
                    rayOrigin.SetP(pos.Position.GetP() + this.distMoveAwayFromSegementEnd * pathDirection + this.distMoveRayOriginInNormalDirection * normalAngleBisector);
                    break;
                case PositionInSegment.End:
                    rayOrigin.SetP(pos.Position.GetP() - this.distMoveAwayFromSegementEnd * pathDirection + this.distMoveRayOriginInNormalDirection * normalAngleBisector);
                    break;
                case PositionInSegment.Intermediate:
                    rayOrigin.SetP(pos.Position.GetP() + this.distMoveRayOriginInNormalDirection * normalAngleBisector);
                    break;
                default:
                    throw new NotSupportedException(positionInSegment + " was not expected in enum " + nameof(PositionInSegment));
            }

            rayOrigin.SetA(-1 * normalAngleBisector);
            return rayOrigin;
        }

        /// <summary>
        /// Gets the normal indizes by looping through the non filtered (original) positions and 
        /// comparing its stored surface normals to the positions of the filtered list.
        /// </summary>
        /// <param name="position">Actual position from the filtered path</param>
        /// <param name="originalPositions">The list of original positions</param>
        /// <param name="lastUsedOrigPosIndex">The index of the position in the original list 
        /// from which the normals have been got last time.</param>
        /// <param name="indexLeft">Gets the updated left normal index</param>
        /// <param name="indexRight">Gets the updated right normal index</param>
        private void GetNormalIndizes(ISnapperPosition position, IList<ISnapperPosition> originalPositions, ref int lastUsedOrigPosIndex, out int indexLeft, out int indexRight)
        {
            // Counter for the position in origPositions List
            var j = lastUsedOrigPosIndex;
            var posNormals = position.SurfaceNormals;
            var posMat = position.Position;
            indexLeft = -1;
            indexRight = -1;

            // A filtered position that already carries both index properties needs no search.
            if (position.HasContainerPropertyValue(SnapperPropertyNames.NormalLeftIndexPropertyName, out indexLeft, indexLeft)
                && position.HasContainerPropertyValue(SnapperPropertyNames.NormalRightIndexPropertyName, out indexRight, indexRight))
            {
                // Normal indexes are already available.
                return;
            }

            // Scans forward from the last match. Positions and normals must both match within
            // tolerance. If nothing matches, both indexes stay -1.
            while (j < originalPositions.Count)
            {
                var origPos = originalPositions[j];
                
                if (posMat.EqualsThreshold(origPos.Position)
                    && this.AreNormalListsEqual(posNormals, origPos.SurfaceNormals))
                {
                    // Remembered so the next filtered position resumes here instead of at 0.
                    lastUsedOrigPosIndex = j;
                    indexLeft = origPos.GetPropertyValueOrDefaultValue(SnapperPropertyNames.NormalLeftIndexPropertyName, -1);
                    indexRight = origPos.GetPropertyValueOrDefaultValue(SnapperPropertyNames.NormalRightIndexPropertyName, -1);
                    break;
                }

                j++;
            }
        }

        /// <summary>
        /// Gets the path direction from the position properties TangentFromPrevious and TangentToNext. The resulting
        /// vector is normalized.
        /// </summary>
        /// <param name="pos">The actual position</param>
        /// <param name="nextPosition">The next position after the actual one</param>
        /// <param name="useProperties">Indicates if the tangent properties are used to calculate the path direction</param>
        /// <param name="pathDirection">Returns the normalized path direction, i.e. tangent vector</param>
        private void GetPathDirection(ISnapperPosition pos, IPosition nextPosition, bool useProperties, ref Vector3 pathDirection)
        {
            if (useProperties)
            {
                pathDirection = pos.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentToNextPropertyName, pathDirection);
            }
            else
            {
                var posP = pos.Position.GetP();
                var nextPosP = nextPosition.Position.GetP();
                // Two points at the same place give a zero vector, so the previous direction is
                // kept instead.
                pathDirection = posP.EqualsThreshold(nextPosP) ? pathDirection : nextPosP - posP;
            }
            
            // A zero vector cannot be normalized cleanly, which is why coincident points keep the
            // earlier direction.
            pathDirection.Normalize();
        }

        /// <summary>
        /// Gets the position in segment and the path direction at this position.
        /// If the path direction is not set or not set properly, it is taken from the last known values or 
        /// properties of the snapper positions if available.
        /// </summary>
        /// <param name="posList">List of positions of the segment</param>
        /// <param name="index">Index of the position</param>
        /// <param name="useProperties">Indicates if the tangent properties are used to calculate the path direction</param>
        /// <param name="lastKnownPathDirection">The last known not <c>null</c> tangent direction known</param>
        /// <param name="posInSeg">Indicates if the position is an start, end or intermediate point in the segment</param>
        /// <param name="pathDirection">The path direction</param>
        private void GetPositionInSegmentAndPathDirection(IList<ISnapperPosition> posList, int index, bool useProperties,
            ref Vector3 lastKnownPathDirection, out PositionInSegment posInSeg, out Vector3 pathDirection)
        {
            // The end point of a filtered segment takes its incoming tangent property. When that
            // property is absent the direction becomes NaN, and the ray casting is then skipped.
            Vector3 nanVec = new Vector3(double.NaN, double.NaN, double.NaN);
            var pos = posList[index];
            posInSeg = PositionInSegment.Intermediate;
            pathDirection = lastKnownPathDirection;

            // Only segments with more than one element are allowed
            if (posList.Count > 1)
            {
                if (index == 0)
                {
                    posInSeg = PositionInSegment.Start;
                    this.GetPathDirection(pos, posList[index + 1], useProperties, ref pathDirection);
                }
                else if (index == posList.Count - 1)
                {
                    // Without properties the end point keeps the last known direction, because
                    // there is no next point to aim at.
                    posInSeg = PositionInSegment.End;
                    if (useProperties)
                    {
                        pathDirection = pos.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentFromPreviousPropertyName, nanVec);
                    }
                }
                else
                {
                    this.GetPathDirection(pos, posList[index + 1], useProperties, ref pathDirection);
                }
            }

            pathDirection.Normalize();
            // Passed on, so the next degenerate position reuses this direction.
            lastKnownPathDirection = pathDirection;
        }

        /// <summary>
        /// Maps the normals for bigger normal angles. The way for the ray origin is longer than for
        /// <see cref="MapNormalsForSmallNormalAngles"/> so that a collision is found for sure, too.
        /// If no bisection vector exists, i.e. path direction is <c>[NaN, NaN, NaN]</c>,
        /// the normals of the positions are sorted directly into properties if they have not been
        /// calculated already.
        /// </summary>
        /// <param name="pos">The actual position</param>
        /// <param name="pathDirection">The tangent, i.e.path direction.</param>
        /// <param name="positionInSegment">Provides the information if the position is an start, end or intermediate point</param>
        /// <param name="originalPositions">Indicates if the positions are from an original or filtered segment.</param>
        private void MapNormalsForBigNormalAngles(ISnapperPosition pos, Vector3 pathDirection, PositionInSegment positionInSegment, bool originalPositions)
        {
            // Default when nothing can be cast: normal 1 is left and normal 0 is right.
            var indexLeftNormal = 1;
            var indexRightNormal = 0;

            // The raytracing is done only, if a path direction is available.
            if (!double.IsNaN(pathDirection.Length))
            {
                var rayOriginLeft = this.CalcRayOrigin(pos, pathDirection, positionInSegment);
                var rayOriginRight = this.CalcRayOrigin(pos, pathDirection, positionInSegment);

                // Each ray starts above the crease and points against one of the normals, so it
                // probes the face that normal belongs to.
                rayOriginLeft.SetA(-1 * pos.SurfaceNormals[0]);
                rayOriginRight.SetA(-1 * pos.SurfaceNormals[1]);

                var raycastResultLeft = this.MainWindow.RaycastScene(rayOriginLeft, this.distMoveRayOriginInNormalDirection);
                var raycastResultRight = this.MainWindow.RaycastScene(rayOriginRight, this.distMoveRayOriginInNormalDirection);
                var oenningAngle = Utils.OpeningAngleBetweenSurfaces(pos.SurfaceNormals[0], pos.SurfaceNormals[1], pathDirection);

                // The indexes swap to 0 left and 1 right in two cases: no ray hits on a concave
                // opening (below pi), or a ray hits on a convex opening (above pi). Otherwise the
                // default stays.
                if ((!raycastResultLeft.Hit && !raycastResultRight.Hit && (oenningAngle < Math.PI))
                    || ((raycastResultLeft.Hit || raycastResultRight.Hit) && (oenningAngle > Math.PI)))
                {
                    indexLeftNormal = 0;
                    indexRightNormal = 1;
                }
            }

            // In worst case this deletes former set normals. But it is calculated fails because of the source geometry of the tangent so
            // old normals are deleted for the sake of correct normal attaching to the filtered path.
            this.AttachNormalProperties(pos, originalPositions, indexLeftNormal, indexRightNormal);
        }

        /// <summary>
        /// Maps the normals for small normal angles. The way of the ray origin is shorter than for
        /// <see cref="MapNormalsForBigNormalAngles"/> because only at one ray origin
        /// is traced in scene coordinates because on one side the normal must be found.
        /// If no path direction is available, the normals are sorted into properties by their index
        /// without ray tracing. This is the case for GCode- single segment paths or single positions in a segment.
        /// </summary>
        /// <param name="pos">The actual position</param>
        /// <param name="pathDirection">The tangent, i.e. path direction.</param>
        /// <param name="positionInSegment">Provides the information if the position is an start, end or intermediate point</param>
        /// <param name="originalPositions">Indicates if the positions are from an original or filtered segment.</param>
        private void MapNormalsForSmallNormalAngles(ISnapperPosition pos, Vector3 pathDirection, PositionInSegment positionInSegment, bool originalPositions)
        {
            if (!double.IsNaN(pathDirection.Length))
            {
                var rayOriginLeft = this.CalcRayOrigin(pos, pathDirection, positionInSegment);
                var rayOriginRight = this.CalcRayOrigin(pos, pathDirection, positionInSegment);
                // Both rays start at the same origin and are tilted by 15 degrees to either side
                // about the tangent, so that one of them reaches each nearly parallel face.
                MathUtils.RotateMatrix(ref rayOriginLeft, rayOriginLeft.GetP(), pathDirection, -15.0);
                MathUtils.RotateMatrix(ref rayOriginRight, rayOriginRight.GetP(), pathDirection, 15.0);
                // The rays are cast 1.5 times farther than for large angles because they are
                // tilted.
                var raycastResultLeft = this.MainWindow.RaycastScene(rayOriginLeft, 1.5 * this.distMoveRayOriginInNormalDirection);
                var raycastResultRight = this.MainWindow.RaycastScene(rayOriginRight, 1.5 * this.distMoveRayOriginInNormalDirection);

                // The hit face's normal is compared with both normals; the smaller cross product
                // marks the closer one. For example, a hit normal parallel to normal 1 gives a
                // cross length of 0, so normal 1 goes right when the left ray hit.
                if (raycastResultLeft.Hit)
                {
                    if (Vector3.Cross(raycastResultLeft.Normal, pos.SurfaceNormals[1]).Length < Vector3.Cross(raycastResultLeft.Normal, pos.SurfaceNormals[0]).Length)
                    {
                        this.lastIndexRightNormal = 1;
                        this.lastIndexLeftNormal = 0;
                    }
                    else
                    {
                        this.lastIndexRightNormal = 0;
                        this.lastIndexLeftNormal = 1;
                    }
                }
                else if (raycastResultRight.Hit)
                {
                    if (Vector3.Cross(raycastResultRight.Normal, pos.SurfaceNormals[0]).Length < Vector3.Cross(raycastResultRight.Normal, pos.SurfaceNormals[1]).Length)
                    {
                        this.lastIndexRightNormal = 1;
                        this.lastIndexLeftNormal = 0;
                    }
                    else
                    {
                        this.lastIndexRightNormal = 0;
                        this.lastIndexLeftNormal = 1;
                    }
                }
            }

            // When no ray hits, the previous choice is reused, which keeps left and right
            // consistent along a smooth stretch.
            this.AttachNormalProperties(pos, originalPositions, this.lastIndexLeftNormal, this.lastIndexRightNormal);
        }

        /// <summary>
        /// Maps the surface normals for the original paths if the properties are not set.
        /// </summary>
        /// <param name="segments">The segments.</param>
        private void MapSurfaceNormalsForOriginalPositions(IList<ISnapperSegment> segments)
        {
            Vector3 lastKnownPathDirection = new Vector3(1, 0, 0);
            for (int i = 0; i < segments.Count; i++)
            {
                var seg = segments[i];
                for (int j = 0; j < seg.Positions.Count; j++)
                {
                    var propL = seg.Positions[j].Properties.FirstOrDefault(x => x.Name.Equals(SnapperPropertyNames.NormalLeftIndexPropertyName, StringComparison.Ordinal));
                    var propR = seg.Positions[j].Properties.FirstOrDefault(x => x.Name.Equals(SnapperPropertyNames.NormalRightIndexPropertyName, StringComparison.Ordinal));

                    // Only positions that still lack one of the two index properties are mapped,
                    // so existing choices survive a later run.
                    if (propL == null || propR == null)
                    {
                        // Only mapping of surface normal tangent properties is wanted if the positions are from the original segments, because
                        // else, it would be not per se evidently.
                        this.MapSurfaceNormalsForPosition(seg.Positions, j, i, true, ref lastKnownPathDirection);
                    }
                }
            }
        }

        /// <summary>
        /// Controller method which decides how to set the normals. With the help of the <see cref="PositionInSegment"/> either
        /// <see cref="MapNormalsForSmallNormalAngles"/> or <see cref="MapNormalsForBigNormalAngles"/> is called.
        /// Furthermore, the angle between the surface normals often determines how to set them.
        /// Either directly by soryting them in properties or after a ray tracing.
        /// </summary>
        /// <param name="posList">List of positions of the segment.</param>
        /// <param name="positionIndexInSegment">Index of the position in the segment.</param>
        /// <param name="segmentIndex">Index of the segment in the path.</param>
        /// <param name="originalPositions">Indicates if the positions are in original segments.</param>
        /// <param name="lastKnownPathDirection">The last known path direction.</param>
        private void MapSurfaceNormalsForPosition(IList<ISnapperPosition> posList, int positionIndexInSegment, int segmentIndex, bool originalPositions, ref Vector3 lastKnownPathDirection)
        {
            var surfaceNormals = posList[positionIndexInSegment].SurfaceNormals;

            // With no normal there is nothing to assign. The position is only listed for the
            // console message.
            if (surfaceNormals.Count < 1)
            {
                this.messageHelper.AddInstance("Segment" + segmentIndex + "-P" + positionIndexInSegment);
                this.messageHasBeenSend++;
                return;
            }

            // A single normal serves as both left and right.
            if (surfaceNormals.Count == 1)
            {
                this.AttachNormalProperties(posList[positionIndexInSegment], originalPositions, 0, 0);
                return;
            }

            // Original positions compute the tangent geometrically, while filtered positions read
            // the tangent properties.
            this.GetPositionInSegmentAndPathDirection(posList, positionIndexInSegment, !originalPositions, ref lastKnownPathDirection, out PositionInSegment posInSeg, out Vector3 pathDirection);

            if (Vector3.AngleBetween(surfaceNormals[0], surfaceNormals[1]) < this.limitAngle)
            {
                this.MapNormalsForSmallNormalAngles(posList[positionIndexInSegment], pathDirection, posInSeg, originalPositions);
            }
            else
            {
                this.MapNormalsForBigNormalAngles(posList[positionIndexInSegment], pathDirection, posInSeg, originalPositions);
            }
        }

        #endregion
    }
}
