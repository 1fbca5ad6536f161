/*
 * Models one straight segment of a link route as a point list; only the first and last points
 * define its geometry, and any inner points are extra points that lie along it. Direction, the
 * float-based vector and Length are computed once in the constructor from Start and End. The Set
 * and Move methods change Points in place and leave those values as they were. The geometric tests
 * (parallel vectors, overlap, span overlap, distance) combine these stored values with the 0.01
 * tolerance. Points must never become empty, because Start and End use First and Last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model
{
    public class Line : ILineGeometry
    {
        /// <summary>
        /// Shared by the direction test, the cross-product tests and PointLiesOnLine. The
        /// coincidence checks in DistanceFromPoint and PointLiesOnVector use 0.0001 instead.
        /// </summary>
        private const double DistTollerance = 0.01;
        /// <summary>
        /// End minus Start, narrowed through float. It is used only for the cross products in
        /// IsCollinear and PointLiesOnVector.
        /// </summary>
        private readonly Vector vector;

        internal Line(IEnumerable<Point> points)
        {
            // Copies the input so that removing NaN points and later Add or Set calls act on this
            // line's own list. If every point is NaN, Start throws InvalidOperationException.
            var lp = new List<Point>(points);
            lp.RemoveAll(point => double.IsNaN(point.X) || double.IsNaN(point.Y) );
            
            Points = lp;
            // Points must be assigned before this line, because Start and End read it.
            Direction = GetLineDirection(Start, End);
            vector = new Vector((float)(End.X - Start.X), (float)(End.Y - Start.Y));
            Length = CalculateLength (Start, End);
        }

        internal Line(IList<Point> points, string name) : this(points)
        {
            // Only this constructor sets Name; with the other one, Name and ToString stay null.
            Name = name;
        }

        public LineDirection Direction { get; }
        public Point End => Points.Last();
        public IList<Point> Points { get; private set; }
        public Point Start => Points.First();
        public double Length { get; }
        
        /// <summary>
        /// Gives the distance from p to the infinite line through Start and End, as |cross product|
        /// / segment length. Example: Start (0,0), End (10,0), p (5,3): numerator |0*5 - 10*3 + 0 -
        /// 0| = 30, denominator 10, result 3. When Start and End nearly coincide, the method
        /// returns 0 instead of dividing by zero.
        /// </summary>
        public double DistanceFromPoint(Point p)
        {
            double px = p.X;
            double py = p.Y;
            double ax = Start.X;
            double ay = Start.Y;
            double bx = End.X;
            double by = End.Y;

            double numerator = Math.Abs((by - ay) * px - (bx - ax) * py + bx * ay - by * ax);
            double denominator = Math.Sqrt(Math.Pow((by - ay), 2) + Math.Pow((bx - ax), 2));
            return Math.Abs(denominator) - 0.0001 < 0 ? 0 : numerator / denominator;
        }

        /// <summary>
        /// Two horizontal lines, or two vertical lines, are measured axis to axis, even if their
        /// spans do not overlap. Any other pair, including a diagonal one, gets the smallest of the
        /// four distances from an end point to the other line's infinite extension.
        /// </summary>
        public double DistanceFromLine(Line line)
        {
            if (line.Direction == LineDirection.Horizontal 
                && Direction == LineDirection.Horizontal )
            {
                return Math.Abs(line.Start.Y - Start.Y);
            }

            if (line.Direction == LineDirection.Vertical
                && Direction == LineDirection.Vertical)
            {
                return Math.Abs(line.Start.X - Start.X);
            }

            var distLineAStartToLineBDirectMPath
                = line.DistanceFromPoint(Start);
            var distLineAEndToLineBDirectMPath
                = line.DistanceFromPoint(End);
            var distLineBStartToLineADirectMPath 
               = DistanceFromPoint(line.Start);
            var distLineBEndToLineADirectMPath 
                = DistanceFromPoint(line.End);
            

            return Math.Min(
                Math.Min(
                    Math.Min(distLineAStartToLineBDirectMPath, distLineAEndToLineBDirectMPath),
                    distLineBStartToLineADirectMPath), 
                distLineBEndToLineADirectMPath);
        }

        /// <summary>
        /// The lines must have parallel vectors, and this line must be horizontal or vertical with
        /// spans that overlap along that axis. They need not lie on one axis. Example: A
        /// (0,0)-(10,0) and B (5,4)-(20,4): B.Start.X = 5 lies in A's range, so the result is true
        /// although the lines are 4 apart. A diagonal line always gives false.
        /// </summary>
        public bool IsParallel(Line line)
        {
            if (IsCollinear(line))
            {
                if (Direction == LineDirection.Horizontal)
                {
                    if( IsXCoordinateInRange(line.Start.X)
                        || IsXCoordinateInRange(line.End.X)
                        || line.IsXCoordinateInRange(Start.X)
                        || line.IsXCoordinateInRange(End.X))
                    {
                        return true;
                    }
                }
                if (Direction == LineDirection.Vertical)
                {
                    if (IsYCoordinateInRange(line.Start.Y)
                        || IsYCoordinateInRange(line.End.Y)
                        || line.IsYCoordinateInRange(End.Y)
                        || line.IsYCoordinateInRange(Start.Y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// The lower bound is exclusive and the upper bound inclusive: for ends at X 0 and 10, x =
        /// 0 gives false and x = 10 gives true.
        /// </summary>
        public bool IsXCoordinateInRange(double x)
        {
            var from = Math.Min(Start.X, End.X);
            var to = Math.Max(Start.X, End.X);
            return from < x && x <= to;
        }
        
        /// <summary>
        /// Like the X check this orders the ends by min/max; unlike it, both bounds are inclusive.
        /// </summary>
        public bool IsYCoordinateInRange(double y)
        {
            var from = Math.Min(Start.Y, End.Y);
            var to = Math.Max(Start.Y, End.Y);
            return from <= y && y <= to;
        }

        /// <summary>
        /// Puts every point on the same X. Direction, vector and Length keep their constructor
        /// values.
        /// </summary>
        public void SetXCoordinates(double coordinatesX)
        {
            for (var i = 0; i < Points.Count; i++)
            {
                // Point is a struct, so the copy is edited and written back; assigning Points[i].X
                // directly would not compile.
                var point = Points[i];
                point.X = coordinatesX;
                Points[i] = point;
            }
        }

        public void SetYCoordinates(double coordinatesY)
        {
            for (var i = 0; i < Points.Count; i++)
            {
                var point = Points[i];
                point.Y = coordinatesY;
                Points[i] = point;
            }
        }

        /// <summary>
        /// A pure translation, so the stored Direction, vector and Length still describe the line
        /// afterwards.
        /// </summary>
        public void MoveXCoordinates(double offsetX)
        {
            for (var i = 0; i < Points.Count; i++)
            {
                var point = Points[i];
                point.X += offsetX;
                Points[i] = point;
            }
        }

        public void MoveYCoordinates(double offsetY)
        {
            for (var i = 0; i < Points.Count; i++)
            {
                var point = Points[i];
                point.Y += offsetY;
                Points[i] = point;
            }
        }

        /// <summary>
        /// Therefore this method if for optimizing with big lines.
        /// If there are points on a line, it simplify the line.
        /// </summary>
        public void Compress()
        {
            // Drops the inner points. A one-point line becomes two copies of that point.
            var lp = new List<Point> { Start, End };
            Points = lp;
        }


        public bool IsCollinear(Line line)
        {
            // A cross product near zero means the two lines have the same or opposite direction,
            // not that they share an axis. Example: (10,0) × (-3,0) = 0.
            return Math.Abs(Vector.CrossProduct(vector, line.vector)) < DistTollerance;
        }

        public bool PointLiesOnLine(Point p)
        {
            Point a = Start;
            Point c = End;

            // p lies on the closed segment when |AC| equals |AP| + |PC| within 0.01. Example: A
            // (0,0), C (10,0), p (12,0) gives 10 against 12 + 2 = 14, so false.
            double x1 = Point.Subtract(a,c).Length;
            double x2 = Point.Subtract(a, p).Length;
            double x3 = Point.Subtract(c, p).Length;

            return Math.Abs(x1 - (x2 + x3)) < DistTollerance;
        }
        
        /// <summary>
        /// Accepts p if it equals End, or if End - p is parallel to the line's vector. That holds
        /// for any point on the infinite line, including points beyond End. Example: line
        /// (0,0)-(10,0), p (20,0): vp = (-10,0), cross product 0, so true. This lets
        /// LineRoute.GetLineRoute extend a segment to further route points.
        /// </summary>
        public bool PointLiesOnVector(Point p)
        {
            if ( Math.Abs(p.X - End.X) < 0.0001)
            {
                if (Math.Abs(p.Y - End.Y) < 0.0001)
                {
                    return true;
                }
            }
            var vp = new Vector((float)(End.X - p.X), (float)(End.Y - p.Y));
            return Math.Abs(Vector.CrossProduct(vector, vp)) < DistTollerance;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsOverlappingLine(Line line)
        {
            // A single shared end point counts as overlap. Example: (0,0)-(10,0) and (10,0)-(20,0)
            // give true.
            if (!IsCollinear(line))
            {
                return false;
            }
            return line.PointLiesOnLine(Start) ||
                   line.PointLiesOnLine(End) ||
                   PointLiesOnLine(line.Start) ||
                   PointLiesOnLine(line.End);
        }
        
        public string Name { get; }

        /// <summary>
        /// Moves only the last point. LineRoute uses this to keep a neighbouring segment attached
        /// to a moved one.
        /// </summary>
        public void SetEndXCoordinate(double coordinatesX)
        {
            var point = Points[Points.Count - 1];
            point.X = coordinatesX;
            Points[Points.Count - 1] = point;
        }

        public void SetEndYCoordinate(double coordinateY)
        {
            var point = Points[Points.Count - 1];
            point.Y = coordinateY;
            Points[Points.Count - 1] = point;
        }

        /// <summary>
        /// Moves only the first point, which is the counterpart used for the following segment.
        /// </summary>
        public void SetStartXCoordinate(double coordinatesX)
        {
            var point = Points[0];
            point.X = coordinatesX;
            Points[0] = point;
        }

        public void SetStartYCoordinate(double coordinateY)
        {
            var point = Points[0];
            point.Y = coordinateY;
            Points[0] = point;
        }

        public override string ToString()
        {
            return Name;
        }

        private static double CalculateLength(Point start, Point end)
        {
            // Plain Euclidean distance between the two ends, for example (0,0) to (3,4) gives 5.
            var dx = Math.Pow(start.X - end.X, 2);
            var dy = Math.Pow(start.Y - end.Y, 2);
            return Math.Sqrt(dx + dy);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static LineDirection GetLineDirection(Point start, Point end)
        {
            // The vertical test runs first, so a zero-length line counts as Vertical.
            if (Math.Abs(start.X - end.X) < DistTollerance)
            {
                return LineDirection.Vertical;
            }
            if (Math.Abs(start.Y - end.Y) < DistTollerance)
            {
                return LineDirection.Horizontal;
            }
            return LineDirection.Diagonal;
        }
    }


}
