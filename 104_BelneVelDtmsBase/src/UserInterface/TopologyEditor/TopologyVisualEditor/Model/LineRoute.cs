/*
 * Represents one link's route as an ordered list of Line segments. GetLineRoute builds it from a
 * GoXam Route's points and merges runs of points along one direction into one segment.
 * AvoidLineZone compares the inner segments with those of another route and moves the longer of
 * two close horizontal segments vertically. AdjustPreviousLine and AdjustNextLine then drag the
 * neighbouring segments' shared ends along so the route stays connected. ToPoints flattens the
 * segments back into points without repeating shared corners. Segment lists are mutated in place,
 * including the other route's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Northwoods.GoXam;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model
{
    public class LineRoute : ILineRouteGeometry
    {
        /// <summary>
        /// The list passed to the constructor is not copied; the Move methods change its segments
        /// in place.
        /// </summary>
        private readonly IList<Line> lineGroup;

        internal LineRoute(IList<Line> lines, string name) : this(lines)
        {
            Name = name;
        }

        internal LineRoute(IList<Line> lines)
        {
            lineGroup = lines;
        }

        public void AvoidLineZone(int zoneMargin, LineRoute lineRoute, TopologyType topologyType)
        {
            if (!lineGroup.Any())
            {
                return;
            }

            if (!lineRoute.lineGroup.Any())
            {
                return;
            }
            // The first and last segments of each route are never compared or moved, so a route of
            // two or fewer segments takes no part.
            for (var i = 1; i < lineGroup.Count - 1; i++)
            {
                var lineA = lineGroup[i];

                // j starts at 1, so segment i of this route is compared with every inner segment
                // of the other route.
                for (var j = 1; j < lineRoute.lineGroup.Count - 1; j++)
                {
                    var lineB = lineRoute.lineGroup[j];

                    var shift = SetShift(zoneMargin, lineA, lineB);
                    
                    if (shift > 0)
                    {
                        // When lineA is shorter, the other route's segment moves; otherwise lineA
                        // moves, so the longer segment (this route's segment on a tie) is the one
                        // shifted. Non-horizontal segments are left untouched by
                        // MoveHorizontalLineToDown.
                        if (lineA.Length < lineB.Length)
                        {
                            // Profinet adds shift to Y and other topology types subtract it.
                            // Example: margin 20 and horizontal segments 5 apart with overlapping
                            // spans give shift 15, so a Profinet segment moves 15 units in +Y.
                            lineRoute.MoveHorizontalLineToDown(topologyType == TopologyType.Profinet ? shift : -shift, lineB, j);
                        }
                        else
                        {
                            MoveHorizontalLineToDown(topologyType == TopologyType.Profinet ? shift : -shift, lineA, i);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the full margin for overlapping segments, and margin minus distance for segments
        /// whose spans overlap. That value is negative when they are farther apart than the margin,
        /// which the caller ignores. Other pairs get 0. The int cast truncates: margin 10 and
        /// distance 3.4 give 6.
        /// </summary>
        private static int SetShift(int zoneMargin, Line lineA, Line lineB)
        {
            if (lineA.IsOverlappingLine(lineB))
            {
                return zoneMargin;
            }
            if (lineA.IsParallel(lineB))
            {
                var distance = lineA.DistanceFromLine(lineB);
                return (int)(zoneMargin - distance);
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsCollinear(LineRoute lineRoute)
        {
            if (!lineGroup.Any())
            {
                return false;
            }

            if (!lineRoute.lineGroup.Any())
            {
                return false;
            }

            // Returns true as soon as any pair of inner segments has parallel vectors. Two
            // horizontal segments at any distance qualify.
            for (var i = 1; i < lineGroup.Count-1; i++)
            {
                var lineA = lineGroup[i];

                for (var j = 1; j < lineRoute.lineGroup.Count-1; j++)
                {
                    var lineB = lineRoute.lineGroup[j];

                    if (lineA.IsCollinear(lineB))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        public void Compress()
        {
            foreach (var line in lineGroup)
            {
                line.Compress();
            }
        }

        /// <summary>
        /// The first segment with two or more points contributes its Start. Then each such segment
        /// adds every point after its first, relying on each segment starting where the previous
        /// one ends. Example: [(0,0),(10,0)] and [(10,0),(10,5)] give (0,0), (10,0), (10,5).
        /// Segments with fewer than two points are skipped.
        /// </summary>
        public IList<Point> ToPoints()
        {
            if (!lineGroup.Any())
            {
                return new List<Point>();
            }
            var list = new List<Point>();
            var first = false;
            foreach (var line in lineGroup)
            {
                if (line.Points.Count > 1)
                {
                    if (!first)
                    {
                        list.Add(line.Start);
                        first = true;
                    }
                    list.AddRange(line.Points.Skip(1));
                }
            }
            return list;
        }

        public string Name { get; }

        /// <summary>
        /// Each consecutive pair of route points starts a Line named "&lt;link&gt;: SegmentN".
        /// Following points accepted by PointLiesOnVector are appended, and i advances past them.
        /// Example: (0,0), (5,0), (10,0), (10,5): (10,0) joins the first Line, so the second Line
        /// is (10,0)-(10,5). A merged Line keeps the Direction, Length and vector of its first two
        /// points. A route with fewer than two points gives no segments.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static LineRoute GetLineRoute(string linkeName, Route route)
        {
            var points = route.Points;
            var lineGroup = new List<Line>();
            var index = 0;
            for (var i = 0; i < points.Count - 1; i++)
            {
                var p1 = points[i];
                var p2 = points[i + 1];
                var point = new Line(new List<Point> { p1, p2 }, linkeName + $": Segment{index++}");
                var next = i + 2;
                for (var loop = true; loop; )
                {
                    if (points.Count > next)
                    {
                        var next1 = points[next];
                        loop = point.PointLiesOnVector(next1);
                        if (loop)
                        {
                            point.Points.Add(next1);
                            i++;
                            next++;
                        }
                    }
                    else
                    {
                        loop = false;
                    }
                }
                
                lineGroup.Add(point);
            }
            
            return new LineRoute(lineGroup, linkeName);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Line MoveHorizontalLineToDown(int alignment, Line lineA, int i)
        {
            if (lineA.Direction == LineDirection.Horizontal)
            {
                lineA.MoveYCoordinates(alignment);
                lineGroup[i] = lineA;
                AdjustPreviousLine(i, lineA);
                AdjustNextLine(i, lineA);
            }

            return lineA;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Line MoveVerticalLineToRight(int alignment, Line lineA, int i)
        {
            if (lineA.Direction == LineDirection.Vertical)
            {
                lineA.MoveXCoordinates(alignment);
                lineGroup[i] = lineA;
                AdjustPreviousLine(i, lineA);
                AdjustNextLine(i, lineA);
            }

            return lineA;
        }

        public override string ToString()
        {
            return Name;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void AdjustNextLine(int i, ILineGeometry lineA)
        {
            // The last segment has no successor. For a diagonal segment neither branch runs.
            if (i + 1 < lineGroup.Count)
            {
                if (lineA.Direction == LineDirection.Vertical)
                {
                    lineGroup[i + 1].SetStartXCoordinate(lineA.End.X);
                }

                if (lineA.Direction == LineDirection.Horizontal)
                {
                    lineGroup[i + 1].SetStartYCoordinate(lineA.End.Y);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void AdjustPreviousLine(int i, ILineGeometry lineA)
        {
            // The first segment has no predecessor.
            if (i > 0)
            {
                if (lineA.Direction == LineDirection.Vertical)
                {
                    lineGroup[i - 1].SetEndXCoordinate(lineA.Start.X);
                }
                if (lineA.Direction == LineDirection.Horizontal)
                {
                    lineGroup[i - 1].SetEndYCoordinate(lineA.Start.Y);
                }
            }
        }
    }
}
