// Stand-in for HelixToolkit.Wpf (its WPF package is not served here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// Builds a triangle mesh from primitives (polygons, spheres, cones, cylinders, arrows). Normals
    /// and texture coordinates are left to WPF (it derives normals from the triangles).
    /// </summary>
    public class MeshBuilder
    {
        public MeshBuilder()
            : this(true, true)
        {
        }

        /// <summary>
        /// Both flags are ignored here, so this builder never collects normals or texture
        /// coordinates. In HelixToolkit, these flags make the builder also gather normals and
        /// texture coordinates, and ToMesh then passes them on.
        /// </summary>
        public MeshBuilder(bool generateNormals, bool generateTextureCoordinates)
        {
            Positions = new Point3DCollection();
            TriangleIndices = new Int32Collection();
        }

        public Point3DCollection Positions { get; }

        public Int32Collection TriangleIndices { get; }

        /// <summary>A closed polygon, as a fan of triangles from its first point.</summary>
        public void AddPolygon(IList<Point3D> points)
        {
            int first = Positions.Count;
            foreach (Point3D point in points)
            {
                Positions.Add(point);
            }

            for (int i = 1; i + 1 < points.Count; i++)
            {
                AddTriangle(first, first + i, first + i + 1);
            }
        }

        /// <summary>A sphere of theta (around) by phi (top to bottom) divisions.</summary>
        public void AddSphere(Point3D center, double radius = 1, int thetaDiv = 20, int phiDiv = 10)
        {
            int first = Positions.Count;
            for (int p = 0; p <= phiDiv; p++)
            {
                double phi = Math.PI * p / phiDiv;
                for (int t = 0; t <= thetaDiv; t++)
                {
                    double theta = 2 * Math.PI * t / thetaDiv;
                    Positions.Add(new Point3D(
                        center.X + radius * Math.Sin(phi) * Math.Cos(theta),
                        center.Y + radius * Math.Sin(phi) * Math.Sin(theta),
                        center.Z + radius * Math.Cos(phi)));
                }
            }

            int rowLength = thetaDiv + 1;
            for (int p = 0; p < phiDiv; p++)
            {
                for (int t = 0; t < thetaDiv; t++)
                {
                    int a = first + p * rowLength + t;
                    int b = a + rowLength;
                    AddTriangle(a, b, a + 1);
                    AddTriangle(a + 1, b, b + 1);
                }
            }
        }

        /// <summary>A cone (or truncated cone) along the direction, with optional caps.</summary>
        public void AddCone(Point3D origin, Vector3D direction, double baseRadius, double topRadius, double height, bool baseCap, bool topCap, int thetaDiv)
        {
            Vector3D axis = direction;
            if (axis.Length == 0)
            {
                return;
            }

            axis.Normalize();
            Point3D top = origin + axis * height;
            Vector3D u = FindAnyPerpendicular(axis);
            Vector3D v = Vector3D.CrossProduct(axis, u);

            int first = Positions.Count;
            for (int t = 0; t < thetaDiv; t++)
            {
                double theta = 2 * Math.PI * t / thetaDiv;
                Vector3D radial = u * Math.Cos(theta) + v * Math.Sin(theta);
                Positions.Add(origin + radial * baseRadius);
                Positions.Add(top + radial * topRadius);
            }

            for (int t = 0; t < thetaDiv; t++)
            {
                int b0 = first + 2 * t;
                int b1 = first + 2 * ((t + 1) % thetaDiv);
                AddTriangle(b0, b1, b0 + 1);
                AddTriangle(b0 + 1, b1, b1 + 1);
            }

            if (baseCap && baseRadius > 0)
            {
                AddCap(origin, first, thetaDiv, 0, true);
            }

            if (topCap && topRadius > 0)
            {
                AddCap(top, first, thetaDiv, 1, false);
            }
        }

        /// <summary>A cylinder from p1 to p2.</summary>
        public void AddCylinder(Point3D p1, Point3D p2, double diameter = 1, int thetaDiv = 32)
        {
            Vector3D direction = p2 - p1;
            AddCone(p1, direction, diameter / 2, diameter / 2, direction.Length, true, true, thetaDiv);
        }

        /// <summary>An arrow from p1 to p2: a shaft of the diameter and a head of headLength diameters.</summary>
        public void AddArrow(Point3D p1, Point3D p2, double diameter, double headLength = 3, int thetaDiv = 18)
        {
            Vector3D direction = p2 - p1;
            double length = direction.Length;
            if (length == 0)
            {
                return;
            }

            double head = Math.Min(diameter * headLength, length);
            direction.Normalize();
            Point3D headStart = p2 - direction * head;
            AddCylinder(p1, headStart, diameter, thetaDiv);
            AddCone(headStart, direction, diameter, 0, head, true, false, thetaDiv);
        }

        /// <summary>The mesh built so far.</summary>
        public MeshGeometry3D ToMesh(bool freeze = false)
        {
            var mesh = new MeshGeometry3D
            {
                Positions = Positions.Clone(),
                TriangleIndices = TriangleIndices.Clone()
            };
            if (freeze)
            {
                mesh.Freeze();
            }

            return mesh;
        }

        private void AddTriangle(int a, int b, int c)
        {
            TriangleIndices.Add(a);
            TriangleIndices.Add(b);
            TriangleIndices.Add(c);
        }

        private void AddCap(Point3D center, int first, int thetaDiv, int offset, bool reverse)
        {
            int centerIndex = Positions.Count;
            Positions.Add(center);
            for (int t = 0; t < thetaDiv; t++)
            {
                int a = first + 2 * t + offset;
                int b = first + 2 * ((t + 1) % thetaDiv) + offset;
                if (reverse)
                {
                    AddTriangle(centerIndex, b, a);
                }
                else
                {
                    AddTriangle(centerIndex, a, b);
                }
            }
        }

        private static Vector3D FindAnyPerpendicular(Vector3D axis)
        {
            Vector3D other = Math.Abs(axis.X) < 0.9 ? new Vector3D(1, 0, 0) : new Vector3D(0, 1, 0);
            Vector3D perpendicular = Vector3D.CrossProduct(axis, other);
            perpendicular.Normalize();
            return perpendicular;
        }
    }
}
