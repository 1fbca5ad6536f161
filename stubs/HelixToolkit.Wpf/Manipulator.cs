// Stand-in for HelixToolkit.Wpf (its WPF package is not served here): only the members this code calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// A 3D element the user drags to change a target transform; its look is the geometry model a
    /// derived class builds in UpdateGeometry (this stand-in draws nothing of its own).
    /// </summary>
    public abstract class Manipulator : UIElement3D
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(Manipulator), new UIPropertyMetadata(Colors.Gray));

        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position", typeof(Point3D), typeof(Manipulator), new UIPropertyMetadata(default(Point3D), UpdateGeometry));

        public static readonly DependencyProperty TargetTransformProperty = DependencyProperty.Register(
            "TargetTransform", typeof(Transform3D), typeof(Manipulator), new FrameworkPropertyMetadata(Transform3D.Identity, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        protected Manipulator()
        {
            Model = new GeometryModel3D();
            Visual3DModel = Model;
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Point3D Position
        {
            get => (Point3D)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public Transform3D TargetTransform
        {
            get => (Transform3D)GetValue(TargetTransformProperty);
            set => SetValue(TargetTransformProperty, value);
        }

        /// <summary>The model that shows the manipulator.</summary>
        protected GeometryModel3D Model { get; set; }

        /// <summary>The normal of the plane a drag moves in.</summary>
        protected Vector3D HitPlaneNormal { get; set; }

        /// <summary>The viewport the manipulator is shown in (null while not in one).</summary>
        protected Viewport3D ParentViewport
        {
            get
            {
                DependencyObject current = this;
                while (current != null)
                {
                    if (current is Viewport3D viewport)
                    {
                        return viewport;
                    }

                    current = current is Visual3D || current is Visual ? VisualTreeHelper.GetParent(current) : null;
                    if (current is Viewport3DVisual viewportVisual)
                    {
                        current = VisualTreeHelper.GetParent(viewportVisual);
                    }
                }

                return null;
            }
        }

        /// <summary>Rebuilds the geometry of the manipulator the property belongs to.</summary>
        protected static void UpdateGeometry(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Manipulator)d).UpdateGeometry();
        }

        /// <summary>Builds the manipulator's geometry.</summary>
        protected abstract void UpdateGeometry();

        /// <summary>The vector in world coordinates (through this element's transform and its target transform).</summary>
        protected Vector3D ToWorld(Vector3D vector)
        {
            Matrix3D matrix = Transform?.Value ?? Matrix3D.Identity;
            return matrix.Transform(vector);
        }

        /// <summary>The point in world coordinates.</summary>
        protected Point3D ToWorld(Point3D point)
        {
            Matrix3D matrix = Transform?.Value ?? Matrix3D.Identity;
            return matrix.Transform(point);
        }
    }
}
