/*
 * Geometry of a line between Start and End in WPF points, with its direction, length and point
 * list. Queries compare it with other lines (parallel, collinear, overlapping, distance) or test
 * points against it. Mutators shift or set the X or Y coordinates, and Compress reduces the point
 * list.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model
{
    public interface ILineGeometry
    {
        LineDirection Direction { get; }

        Point End { get; }

        double Length { get; }

        IList<Point> Points { get; }

        Point Start { get; }

        void Compress();

        double DistanceFromLine(Line line);

        double DistanceFromPoint(Point p);

        bool IsCollinear(Line line);

        bool IsOverlappingLine(Line line);

        bool IsParallel(Line line);

        bool IsXCoordinateInRange(double x);

        bool IsYCoordinateInRange(double y);

        void MoveXCoordinates(double offsetX);

        void MoveYCoordinates(double offsetY);

        bool PointLiesOnLine(Point p);

        bool PointLiesOnVector(Point p);

        void SetXCoordinates(double coordinatesX);

        void SetYCoordinates(double coordinatesY);
    }
}
