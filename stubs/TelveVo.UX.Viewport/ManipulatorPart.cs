// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;

namespace TelveVo.UX.Viewport
{
    /// <summary>One part of an overlay manipulator: a 3D element whose geometry the derived class builds.</summary>
    public abstract class ManipulatorPart : Manipulator
    {
        public static readonly DependencyProperty GeometryScaleProperty = DependencyProperty.Register(
            "GeometryScale", typeof(double), typeof(ManipulatorPart), new PropertyMetadata(1.0, UpdateGeometry));

        /// <summary>The scale of the part's geometry (constant size on screen).</summary>
        public double GeometryScale
        {
            get => (double)GetValue(GeometryScaleProperty);
            set => SetValue(GeometryScaleProperty, value);
        }

        /// <summary>Whether the part reacts to the mouse.</summary>
        public bool PartEnabled { get; set; } = true;

        /// <summary>The visual the part is attached to.</summary>
        public ModelVisual3D ParentManipulator => VisualTreeHelper.GetParent(this) as ModelVisual3D;

        /// <summary>Rebuilds the part's geometry.</summary>
        public void Update()
        {
            UpdateGeometry();
        }
    }
}
