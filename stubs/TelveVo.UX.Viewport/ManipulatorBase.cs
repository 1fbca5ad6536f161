// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using TelveVo.Create3D;

namespace TelveVo.UX.Viewport
{
    /// <summary>An overlay of the host's 3D viewport holding manipulator parts as its children.</summary>
    public class ManipulatorBase : ModelVisual3D, IManipulator
    {
        public static readonly DependencyProperty GeometryScaleProperty = DependencyProperty.Register(
            "GeometryScale", typeof(double), typeof(ManipulatorBase), new PropertyMetadata(1.0));

        /// <summary>The scale the parts give their geometry (constant size on screen).</summary>
        public double GeometryScale
        {
            get => (double)GetValue(GeometryScaleProperty);
            set => SetValue(GeometryScaleProperty, value);
        }

        /// <summary>The viewport the overlay is shown in (null while not in one).</summary>
        public Viewport3D ParentViewPort
        {
            get
            {
                DependencyObject current = VisualTreeHelper.GetParent(this);
                while (current != null && !(current is Viewport3D))
                {
                    current = VisualTreeHelper.GetParent(current);
                }

                return current as Viewport3D;
            }
        }

        /// <summary>Called by the host's viewport once the overlay is created.</summary>
        public virtual void OnCreate()
        {
        }
    }
}
