/*
 * A MEF-exported manipulator, available as both IManipulator and IMultiGeometryManipulator, that
 * hands out parts following its transform and geometry scale.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using TelveVo.Create3D;
using TelveVo.UX.Viewport;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    [Export(typeof(IManipulator))]
    [Export(typeof(IMultiGeometryManipulator))]
    public class MultiGeometryManipulator : ManipulatorBase, IMultiGeometryManipulator
    {
        public MultiGeometryManipulator()
        {
            // Starts from an identity scale so parts are drawn unscaled until the transform
            // changes.
            Transform = new ScaleTransform3D(1, 1, 1);
        }

        public IMultiGeometryPart CreatePart()
        {
            MultiGeometryPart part = new MultiGeometryPart();
            // These bindings keep each part's target transform and geometry scale tied to this
            // manipulator, so later changes here reach every attached part.
            part.BindProperty(Manipulator.TargetTransformProperty).ToSource(this, s => s.Transform);
            part.BindProperty(ManipulatorPart.GeometryScaleProperty).ToSource(this, s => s.GeometryScale);

            part.AttachTo(this);
            return part;
        }

        public void RemovePart(IMultiGeometryPart part)
        {
            if (part == null)
            {
                throw new ArgumentNullException("part");
            }

            part.Detach();
        }
    }
}
