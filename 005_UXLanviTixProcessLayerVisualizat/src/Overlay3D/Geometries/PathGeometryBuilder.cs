using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using Landalia.Logging;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public class PathGeometryBuilder : PathDataGeometryBuilderBase
    {
        private const double DiameterScale = 0.5;
        private const double DistanceThreshold = 0.5;
        private const double HeadLengthFactor = 2.5;
        private const double ScaleFactor = 1.5;
        private static readonly ILogger logger = LoggerFactory.GetLogger<PathGeometryBuilder>();
        private bool isDashLine;
        private bool showPathDirection = true;

        /// <summary>
        ///     Gets or sets the head location in percent.
        /// </summary>
        /// <value>
        ///     The head location in percent.
        /// </value>
        protected double HeadLocationInPercent { get; set; } = 0.5;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PathGeometryBuilder" /> class.
        /// </summary>
        /// <param name="pathData">The path data.</param>
        /// <param name="color">The color.</param>
        public PathGeometryBuilder(IList<IPosition> pathData, Color color) : base(pathData, new List<Color> {color})
        {
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is a dash line.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is dash line; otherwise, <c>false</c>.
        /// </value>
        public bool IsDashLine
        {
            get => isDashLine;
            set
            {
                isDashLine = value;
                UpdateGeometry();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to show the path direction.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is show path direction; otherwise, <c>false</c>.
        /// </value>
        public bool ShowPathDirection
        {
            get => showPathDirection;
            set
            {
                showPathDirection = value;
                UpdateGeometry();
            }
        }

        /// <summary>
        ///     Builds the specified arrow head.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="arrowHeadPos">The arrow head position.</param>
        /// <param name="arrowHeadDir">The arrow head direction.</param>
        /// <param name="baseRadius">The base radius of the arrow head.</param>
        protected virtual void BuildArrowHead(MeshBuilder builder, IPosition arrowHeadPos, Vector3 arrowHeadDir,
            double baseRadius)
        {
            if (builder == null || arrowHeadPos == null)
                return;

            var headLength = HeadLengthFactor * baseRadius;
            arrowHeadDir.Normalize();
            builder.AddCone((Point3D)arrowHeadPos.Position.GetP(), (Vector3D)arrowHeadDir, baseRadius, 0, headLength, true, true, 8);
        }

        /// <summary>
        ///     Builds the path visualization in case the path should be displayed as dashline.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="pathWidth">Width of the path.</param>
        /// <param name="mb">The MeshBuilder instance for generating the 3D geometry.</param>
        protected virtual void BuildDashLine(IList<IPosition> positions, double pathWidth, MeshBuilder mb)
        {
            if (positions == null || positions.IsNullOrEmpty() || pathWidth <= 0)
                return;

            var pathLength = PathLength;
            // Assume the path length is 1200 and the diameter is 2. Then 1200 / (2 * 4) = 150,
            // which is clamped into the range 0 to 300. The value counts dash and gap pieces
            // together.
            var count = MathHelper.Clamp((int)(pathLength / (pathWidth * 4)), 0, 300);
            // With fewer than four pieces a dash pattern would not be readable, so the path is
            // drawn as plain solid cylinders.
            if (count < 4)
            {
                for (var i = 0; i < positions.Count - 1; i++)
                    mb?.AddCylinder((Point3D)(Vector3D)positions[i].Position.GetP(),
                        (Point3D)(Vector3D)positions[i + 1].Position.GetP(),
                        pathWidth * DiameterScale, 8);
                return;
            }

            BuildDashGeometry(positions, pathWidth, mb, pathLength, count);
        }

        /// <summary>
        ///     Builds all necessary MeshGeometry3D objects to display the path classic view as a thick line.
        /// </summary>
        /// <param name="positions">The positions of the path.</param>
        /// <returns>
        ///     IList&lt;GeometryModel3D&gt;.
        /// </returns>
        protected override IList<GeometryModel3D> BuildGeometry(IList<IPosition> positions)
        {
            var geometries = new List<GeometryModel3D>();
            if (positions == null || positions.Any(position => position == null))
                return geometries;

            var mb = new MeshBuilder();
            // Sum is the base size for pixel scale and additional is the growth per position. The
            // dash line and the arrow use only the base size plus one growth step.
            Extensions.GetPixelScale(Application, positions, TransformationToWorld, out var sum, out var additional, true);
            var diameter = 2 * (sum + additional) * ScaleFactor;

            if (isDashLine)
            {
                BuildDashLine(positions, diameter, mb);
            }
            else
            {
                for (var i = 0; i < positions.Count - 1; i++)
                {
                    // The thickness of each solid segment grows with its index i, so later
                    // segments come out thicker than earlier ones.
                    var diameterWithoutDistance = 2 * (sum + additional * i) * ScaleFactor;
                    mb.AddCylinder((Point3D)(Vector3D)positions[i].Position.GetP(),
                        (Point3D)(Vector3D)positions[i + 1].Position.GetP(), diameterWithoutDistance, 8);
                }
            }

            // No arrow is drawn for a single point. A failure while building the arrow is only
            // logged, so the path tube is still returned.
            if (ShowPathDirection && positions.Count > 1)
                try
                {
                    var dir = GetDirection(positions, HeadLocationInPercent);
                    // The arrow is drawn only when a direction vector was found. A position alone
                    // is not enough.
                    if (dir is {Item2: { }})
                        BuildArrowHead(mb, dir.Item1, dir.Item2.Value, diameter * 2);
                }
                catch (Exception e)
                {
                    logger.Log(LogLevel.Warn, "Can't build arrow. ", e);
                }

            var geometry = CreateGeometry(mb, colors[0]);
            if (geometry != null) geometries.Add(geometry);

            return geometries;
        }

        /// <summary>
        ///     Builds the dash geometry.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="pathWidth">Width of the path.</param>
        /// <param name="mb">The mesh builder.</param>
        /// <param name="pathLength">Length of the path.</param>
        /// <param name="count">The count.</param>
        private void BuildDashGeometry(IList<IPosition> positions, double pathWidth, MeshBuilder mb, double pathLength, int count)
        {
            var currentIndex = 0;
            // This is the length of one dash or one gap along the path. For example, 1200 / 150 =
            // 8.
            var countStep = pathLength / count; // <-------- Count of dash segments + Count of gabs between dash segments
            var isDashPart = true;
            for (var i = 0; i < count; i++)
            {
                var len = countStep;
                for (var j = currentIndex; j < positions.Count - 1; j++)
                {
                    var p = positions[j].Position.GetP();
                    var tmpLine = positions[j + 1].Position.GetP() - p; //Compute direction between current and 
                    var lineLen = tmpLine.Length; //                   next position
                    // During a gap piece no geometry is added, but the length used up is still
                    // taken off len.
                    if (isDashPart)
                    {
                        if (lineLen <= countStep)
                        {
                            var start = p;
                            var end = len > lineLen ? p + tmpLine : p + tmpLine * (len / lineLen);
                            mb?.AddCylinder((Point3D)(Vector3D)start, (Point3D)(Vector3D)end, pathWidth, 8);
                        }
                        else
                        {
                            // A segment longer than one step is cut into stepMax equal pieces.
                            // Every other piece is drawn, so pieces 0, 2, 4 and so on become
                            // dashes.
                            var stepMax = (int)(lineLen / countStep);
                            for (var stepCount = 0; stepCount < stepMax; stepCount += 2)
                            {
                                var start = p + tmpLine * ((double)stepCount / stepMax);
                                var end = p + tmpLine * ((double)(stepCount + 1) / stepMax);
                                mb?.AddCylinder((Point3D)(Vector3D)start, (Point3D)(Vector3D)end, pathWidth, 8);
                                // Each dash drawn here also uses up a dash and a gap from the
                                // outer count.
                                i += 2;
                            }
                        }
                    }

                    len -= tmpLine.Length;
                    if (len <= 0)
                    {
                        // The next piece starts again at segment j rather than j + 1, so a segment
                        // can be shared by a dash and the gap that follows it.
                        currentIndex = j;
                        isDashPart = !isDashPart;
                        break;
                    }
                }
            }
        }

        /// <summary>
        ///     Calculates the direction.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="startIndex">The first index.</param>
        /// <returns>
        ///     Vector3.
        /// </returns>
        private Vector3? CalculateDirection(IList<IPosition> positions, int startIndex)
        {
            if (positions.IsNullOrEmpty() || startIndex < 0 || startIndex >= positions.Count)
                return null;

            var start = positions[startIndex];
            var end = positions.NextValidPositionOfIndex(startIndex);
            // There is no later valid position after the last index. The code falls back to the
            // direction of the final segment.
            if (end == null && startIndex == positions.Count - 1 && positions.Count > 1)
            {
                start = positions[startIndex - 1];
                end = positions[startIndex];
            }

            // Start and end may be moved so that they are at least DistanceThreshold apart before
            // the vector is taken.
            positions.GetValidDistanceRange(ref start, ref end, DistanceThreshold);
            return CalculateVectorIf(start, end);
        }

        /// <summary>
        ///     Calculates the vector if
        /// </summary>
        /// <param name="startPosition">The start position.</param>
        /// <param name="endPosition">The end position.</param>
        /// <returns>Vector3.</returns>
        private Vector3? CalculateVectorIf(IPosition startPosition, IPosition endPosition)
        {
            // Points that nearly coincide, or a path no longer than the threshold, would give a
            // zero or meaningless direction. In that case null is returned.
            if (endPosition != null
                && startPosition != null
                && !startPosition.EqualsThreshold(endPosition, DistanceThreshold)
                && PathLength > DistanceThreshold)
                return endPosition.Position.GetP() - startPosition.Position.GetP();

            return null;
        }

        /// <summary>
        ///     Corrects the direction if
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="percent">The percent.</param>
        /// <param name="position">The position.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>Tuple&lt;IPosition, Vector3&gt;.</returns>
        private Tuple<IPosition, Vector3?> CorrectDirectionIf(IList<IPosition> positions, double percent,
            IPosition position, Vector3? direction)
        {
            // This applies only to two-point paths. The arrow is placed along the line at percent
            // of the path length instead of at a stored position.
            if (position != null
                && direction != null
                && positions.Count == 2
                && PathLength > DistanceThreshold
                && percent > 0
                && percent < 1)
            {
                var dir = direction.Value;
                dir.Normalize();
                // The local copy of Position is changed and then wrapped in a new DefaultPosition.
                // For example, with a length of 10 and a percent of 0.5, the arrow is placed 5
                // units along dir from the first point.
                var matrix = positions[0].Position;
                matrix.SetP(Vector3.Add(matrix.GetP(), Vector3.Multiply(dir, PathLength * percent)));
                position = new DefaultPosition {Position = matrix};
            }

            return new Tuple<IPosition, Vector3?>(position, direction);
        }

        /// <summary>
        ///     Gets the direction.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="percent">The position of the arrow in percent.</param>
        /// <returns>Vector3.</returns>
        private Tuple<IPosition, Vector3?> GetDirection(IList<IPosition> positions, double percent)
        {
            if (positions.IsNullOrEmpty())
                return new Tuple<IPosition, Vector3?>(null, null);

            var index = 0;
            Vector3? dir = null;
            var position = positions[0];

            // Values above 1 are read as a whole percent. For example, 50 becomes 0.5.
            if (percent > 1)
                percent /= 100;

            if (percent == 1)
            {
                position = positions.Count > 0 ? positions[positions.Count - 1] : null;
            }
            else if (percent != 0)
            {
                // For example, 5 positions at 0.5 give index 2.
                index = (int)(positions.Count * percent);
                position = positions.Count > index && index >= 0 ? positions[index] : null;
            }

            // A tangent stored on the position takes precedence over the computed direction.
            if (position is ISnapperPropertyContainer snapperProperty)
                dir = GetPropertyValue(snapperProperty, SnapperPropertyNames.TangentToNextPropertyName);

            dir = dir ?? CalculateDirection(positions, index);

            return CorrectDirectionIf(positions, percent, position, dir);
        }

        /// <summary>
        ///     Gets the property value.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Vector3.</returns>
        private Vector3? GetPropertyValue(ISnapperPropertyContainer point, string propertyName)
        {
            var snapperProperty =
                point?.Properties.FirstOrDefault(x => x.Name == propertyName);

            if (!(snapperProperty?.Value is Vector3 direction))
                return null;

            return direction;
        }
    }
}
