/*
 * Builds a textured sphere for a WPF 3D scene. The constructor builds the mesh once, wraps it in a
 * GeometryModel3D with the default material, and sets one TranslateTransform3D as the visual's
 * Transform. Offset reads and writes that transform's offsets. Setting ImageSource swaps only the
 * material, so the mesh and position stay as they are.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace BelneVel.RuntimeTools.ThirdDimensionEditor
{
    /// <summary>
    /// A sphere of radius 0.9 at <see cref="Offset"/>, covered with the image at
    /// <see cref="ImageSource"/> (a plain blue surface when there is none).
    /// </summary>
    public class Ball : ModelVisual3D
    {
        private const double Radius = 0.9;
        private const int Slices = 24;
        private const int Stacks = 16;

        /// <summary>
        /// This same instance becomes Transform in the constructor, so changing its offsets moves
        /// the ball without replacing the transform.
        /// </summary>
        private readonly TranslateTransform3D translation = new TranslateTransform3D();
        private string imageSource;

        public Ball()
        {
            this.Transform = this.translation;
            this.Content = new GeometryModel3D(CreateSphere(), CreateMaterial(null));
        }

        /// <summary>The centre of the ball.</summary>
        public Point3D Offset
        {
            get { return new Point3D(this.translation.OffsetX, this.translation.OffsetY, this.translation.OffsetZ); }
            set
            {
                this.translation.OffsetX = value.X;
                this.translation.OffsetY = value.Y;
                this.translation.OffsetZ = value.Z;
            }
        }

        /// <summary>The image (file path or pack URI) the ball is covered with.</summary>
        public string ImageSource
        {
            get { return this.imageSource; }
            set
            {
                // The cast relies on Content still being the GeometryModel3D that the constructor
                // created.
                this.imageSource = value;
                ((GeometryModel3D)this.Content).Material = CreateMaterial(value);
            }
        }

        private static Material CreateMaterial(string source)
        {
            // The steel blue brush stays when the source is null or empty, or when building the
            // image throws one of the caught exceptions.
            Brush brush = Brushes.SteelBlue;
            if (!string.IsNullOrEmpty(source))
            {
                try
                {
                    brush = new ImageBrush(new BitmapImage(new Uri(source, UriKind.RelativeOrAbsolute)));
                }
                catch (Exception e) when (e is UriFormatException || e is System.IO.IOException || e is NotSupportedException)
                {
                    brush = Brushes.SteelBlue;
                }
            }

            return new DiffuseMaterial(brush);
        }

        private static MeshGeometry3D CreateSphere()
        {
            // The mesh has (16 + 1) × (24 + 1) = 425 vertices. Slice 0 and slice 24 share
            // positions but get texture u 0 and 1, so the image wraps once around without a
            // stretched seam.
            var mesh = new MeshGeometry3D();
            for (int stack = 0; stack <= Stacks; stack++)
            {
                // phi runs from 0 (top, y = +1) to π (bottom, y = −1). Each normal is a unit
                // vector, and the position is that normal scaled by Radius.
                double phi = Math.PI * stack / Stacks;
                for (int slice = 0; slice <= Slices; slice++)
                {
                    double theta = 2 * Math.PI * slice / Slices;
                    var normal = new Vector3D(Math.Sin(phi) * Math.Cos(theta), Math.Cos(phi), Math.Sin(phi) * Math.Sin(theta));
                    mesh.Positions.Add(new Point3D(normal.X * Radius, normal.Y * Radius, normal.Z * Radius));
                    mesh.Normals.Add(normal);
                    mesh.TextureCoordinates.Add(new Point((double)slice / Slices, (double)stack / Stacks));
                }
            }

            for (int stack = 0; stack < Stacks; stack++)
            {
                for (int slice = 0; slice < Slices; slice++)
                {
                    // A vertex's index is stack × 25 + slice, and b is the same slice one stack
                    // lower. For stack 0, slice 0 this gives the triangles (0, 25, 1) and (1, 25,
                    // 26): 768 triangles in all.
                    int a = (stack * (Slices + 1)) + slice;
                    int b = a + Slices + 1;
                    mesh.TriangleIndices.Add(a);
                    mesh.TriangleIndices.Add(b);
                    mesh.TriangleIndices.Add(a + 1);
                    mesh.TriangleIndices.Add(a + 1);
                    mesh.TriangleIndices.Add(b);
                    mesh.TriangleIndices.Add(b + 1);
                }
            }

            return mesh;
        }
    }
}
