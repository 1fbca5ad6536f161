/*
 * Turns snapped positions into colored view segments: circular points become arc segments and
 * linear points become line segments. CreateFromPath calls CreateClassicGeometryPathViews, which
 * runs GetCircSegments and then GetLinSegments. Both classify each position by its
 * "DetectedSegmentType" property through IsCirc and IsLin. When GenerateCricSegment cannot form an
 * arc, it marks points with an "Invalid Circ" property, and that marker selects the CircInvalid
 * color. All circular segments are added before all linear ones, so the result is not in path
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Implementations;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public class ClassicPathSegmentCreator : IPathSegmentCreator
    {
        /// <summary>
        /// In this class it becomes true only for a null or empty path, not for invalid circular
        /// segments.
        /// </summary>
        public bool HasInvalidResult { get; protected set; }
        /// <summary>
        /// Resets HasInvalidResult on every call so it reflects only the latest path. A null or
        /// empty path gives an empty list instead of an exception.
        /// </summary>
        public virtual IList<IViewPartData> CreateFromPath(IList<IPosition> path)
        {
            HasInvalidResult = false;
            if (path == null || path.Count == 0)
            {
                HasInvalidResult = true;
                return new List<IViewPartData>();
            }
            IList<IViewPartData> resultSegments = new List<IViewPartData>();
            CreateClassicGeometryPathViews(path, resultSegments);

            return resultSegments;
        }

        /// <summary>
        /// A null collection throws. A null path just adds nothing, because both getters return
        /// empty lists for it.
        /// </summary>
        protected void CreateClassicGeometryPathViews(IList<IPosition> path, ICollection<IViewPartData> resultSegments)
        {
            if (resultSegments == null)
            {
                throw new ArgumentNullException(string.Format("{0}", resultSegments));
            }

            var circSegments = GetCircSegments(path);
            foreach (var circSegment in circSegments)
            {
                bool isInvalidCirc = false;
                // Only the first point is checked, and only for the presence of "Invalid Circ",
                // not its value. This is enough because SetSegmentInvalid marks every point in the
                // segment.
                if (circSegment[0] is ISnapperPropertyContainer)
                {
                    isInvalidCirc = (circSegment[0] as ISnapperPropertyContainer).Properties.FirstOrDefault(x => x.Name == "Invalid Circ") != null;
                }

                resultSegments.Add(new ViewSegment { Color = isInvalidCirc ? StandardColors.CircInvalid : StandardColors.Circ, Positions = circSegment });
            }

            var linSegments = GetLinSegments(path);
            foreach (var linSegment in linSegments)
            {
                resultSegments.Add(new ViewSegment { Color = StandardColors.Lin, Positions = linSegment });
            }
        }

        /// <summary>
        /// Walks indices 1 to Count-2, so each circular point has a predecessor and a successor. A
        /// circular point at i is the middle of an arc from i-1 to i+1, and the loop then skips
        /// i+1, the arc's end. If that end is also circular, the next arc extends the same segment;
        /// otherwise the segment is closed. Example: [L0, C1, C2, L3] gives one arc through 0, 1
        /// and 2, and indexStep ends at 3.
        /// </summary>
        protected virtual IList<IList<IPosition>> GetCircSegments(IList<IPosition> positions)
        {
            IList<IList<IPosition>> result = new List<IList<IPosition>>();
            if (positions == null)
            {
                return result;
            }
            int indexStep = 0;
            IList<IPosition> circSegmentsPoints = new List<IPosition>();
            // After an arc this is 1, so the loop jumps past the arc's end point and the closing
            // check looks at that end point.
            int additionalStep = 0;

            for (indexStep = 1; indexStep <= positions.Count - 2; indexStep += (1 + additionalStep))
            {
                additionalStep = 0;
                if (IsCirc(positions[indexStep]))
                {
                    GenerateCricSegment(circSegmentsPoints, positions[indexStep - 1], positions[indexStep], positions[indexStep + 1], 5);
                    additionalStep = 1;
                }
                if (!IsCirc(positions[indexStep + additionalStep]) && circSegmentsPoints.Count > 0)
                {
                    result.Add(circSegmentsPoints);
                    circSegmentsPoints = new List<IPosition>();
                }
            }

            // A segment still open after the loop is kept. If the loop stopped on the last index
            // and that point is circular, the point had no partner: it is appended and the whole
            // segment is marked invalid. Example: [L0, C1, C2, C3] makes an arc over 0 to 2 and
            // steps to 3, so C3 is appended and every point gets "Invalid Circ".
            if (circSegmentsPoints.Count > 0)
            {
                if (indexStep == (positions.Count - 1) && IsCirc(positions[indexStep]))
                {
                    circSegmentsPoints.Add(
                    CreatePosition(positions[indexStep].Position,
                                   (positions[indexStep] as ISnapperPropertyContainer)
                                   .Properties.FirstOrDefault(x => x.Name == "DetectedSegmentType")));
                    //set invalid circ
                    SetSegmentInvalid(circSegmentsPoints);
                }
                result.Add(circSegmentsPoints);
            }
            return result;
        }

        /// <summary>
        /// When a run of linear points starts after index 0, the preceding point is put in front so
        /// the line starts where the previous motion ended. That point is always non-linear, since
        /// a linear one would have kept the run open. Example: [L0, L1, C2, C3, L4] gives [L0, L1]
        /// and [C3, L4].
        /// </summary>
        protected virtual IList<IList<IPosition>> GetLinSegments(IList<IPosition> path)
        {
            IList<IList<IPosition>> result = new List<IList<IPosition>>();
            if (path == null)
            {
                return result;
            }

            IList<IPosition> linSegmentPoints = new List<IPosition>();
            for (int indexStep = 0; indexStep < path.Count; indexStep++)
            {
                if (IsLin(path[indexStep]))
                {
                    if (indexStep > 0 && linSegmentPoints.Count == 0)
                    {
                        linSegmentPoints.Add(path[indexStep - 1]);
                    }
                    linSegmentPoints.Add(path[indexStep]);
                }
                if (!IsLin(path[indexStep]) && linSegmentPoints.Count > 0)
                {
                    result.Add(linSegmentPoints);
                    linSegmentPoints = new List<IPosition>();
                }
            }

            if (linSegmentPoints.Count > 0)
            {
                result.Add(linSegmentPoints);
            }

            return result;
        }

        /// <summary>
        /// Adds an "Invalid Circ" property set to true, or sets an existing one to true. Positions
        /// that are not property containers, and a null collection, are left unchanged.
        /// </summary>
        private static void SetSegmentInvalid(ICollection<IPosition> CircSegmentPoints)
        {
            if (CircSegmentPoints != null)
                CircSegmentPoints.ForEach(position =>
                {
                    if (position is ISnapperPropertyContainer)
                    {
                        var property = (position as ISnapperPropertyContainer).Properties.FirstOrDefault(x => x.Name == "Invalid Circ");
                        if (property == null)
                        {
                            property = new SnapperProperty() { Name = "Invalid Circ" };
                            (position as ISnapperPropertyContainer).Properties.Add(property);
                        }
                        property.Value = true;
                    }
                });
        }

        /// <summary>
        /// The property comes straight from FirstOrDefault, so it can be null when the source has
        /// no "DetectedSegmentType".
        /// </summary>
        private ISnapperPosition CreatePosition(Matrix point, ISnapperProperty prop)
        {
            return new SnapperPosition { Position = point, Properties = { prop } };
        }

        /// <summary>
        /// When Position3 is circular, MathUtils.GenerateArcSegment fills extraCircSegments using
        /// the angle and new positions tagged with Position2's segment type. If Position3 is not
        /// circular, or that call returns false, a straight polyline through the given points is
        /// used instead. Both those points and everything already in the current segment are then
        /// marked invalid.
        /// </summary>
        private void GenerateCricSegment(ICollection<IPosition> circSegmentPoints, IPosition Position1, IPosition Position2, IPosition Position3, int angle)
        {
            if (circSegmentPoints == null || !(Position2 is ISnapperPropertyContainer))
            {
                return;
            }

            bool isInternalSegment = IsCirc(Position3);

            bool useArcSegment = false;
            IList<IPosition> extraCircSegments = new List<IPosition>();
            if (isInternalSegment)
            {
                useArcSegment = MathUtils.GenerateArcSegment(
                    matrix => CreatePosition(matrix, ((Position2 as ISnapperPropertyContainer).Properties.FirstOrDefault(x => x.Name == "DetectedSegmentType"))),
                    extraCircSegments, Position1.Position, Position2.Position, Position3.Position, angle);
            }

            if (!useArcSegment)
            {
                // Drops any points the failed arc call may have added before the fallback points
                // go in.
                extraCircSegments.Clear();
                extraCircSegments.Add(CreatePosition(Position1.Position, (Position2 as ISnapperPropertyContainer).Properties.FirstOrDefault(x => x.Name == "DetectedSegmentType")));
                extraCircSegments.Add(CreatePosition(Position2.Position, (Position2 as ISnapperPropertyContainer).Properties.FirstOrDefault(x => x.Name == "DetectedSegmentType")));
                if (isInternalSegment)
                {
                    extraCircSegments.Add(CreatePosition(Position3.Position, (Position3 as ISnapperPropertyContainer).Properties.FirstOrDefault(x => x.Name == "DetectedSegmentType")));
                }

                //set invalid circ
                SetSegmentInvalid(extraCircSegments);
                SetSegmentInvalid(circSegmentPoints);
            }

            extraCircSegments.ForEach(x => circSegmentPoints.Add(x));

            extraCircSegments.Clear();
        }

        /// <summary>
        /// Gives true only for a property container whose "DetectedSegmentType" is Circ. A missing
        /// property compares as null and gives false.
        /// </summary>
        private bool IsCirc(IPosition position)
        {
            if (position is ISnapperPropertyContainer)
            {
                var snapperPropertyContainer = position as ISnapperPropertyContainer;

                ISnapperProperty prop = position is ISnapperPropertyContainer
                    ? snapperPropertyContainer.Properties.FirstOrDefault(
                        x => x.Name == "DetectedSegmentType")
                    : null;

                return (prop == null ? default(DetectedSegmentType?) : (DetectedSegmentType)prop.Value) == DetectedSegmentType.Circ;
            }
            return false;
        }

        /// <summary>
        /// Unlike IsCirc, a position that is not a property container counts as linear. A container
        /// without the property is compared as the enum's default value, so it counts as linear
        /// only if Lin is that default.
        /// </summary>
        private bool IsLin(IPosition position)
        {
            if (position is ISnapperPropertyContainer)
            {
                var snapperPropertyContainer = position as ISnapperPropertyContainer;

                ISnapperProperty prop = position is ISnapperPropertyContainer
                    ? snapperPropertyContainer.Properties.FirstOrDefault(
                        x => x.Name == "DetectedSegmentType")
                    : null;

                return (prop == null ? default(DetectedSegmentType) : (DetectedSegmentType)prop.Value) == DetectedSegmentType.Lin;
            }
            return true;
        }
    }
}
