/*
 * Circular diagram shape whose Radius also sets Width and Height to the diameter. Hit testing uses
 * the true circle around Position instead of the bounding box.
 */
using System.Windows;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// A round diagram shape.
    /// </summary>
    public class CircleModel : DataEntityModel
    {
        private int radius;

        public CircleModel(IViewModel parent)
            : base(parent)
        {
        }

        public int Radius
        {
            get { return radius; }
            set
            {
                radius = value;
                Width = 2 * value;
                Height = 2 * value;
            }
        }

        public override bool HitTest(Point point)
        {
            double dx = point.X - Position.X;
            double dy = point.Y - Position.Y;
            // The test is inclusive. For example, with radius 10 and Position (50,50), point
            // (56,58) gives 36 + 64 = 100 ≤ 100, so it counts as a hit.
            return (dx * dx) + (dy * dy) <= radius * radius;
        }
    }
}
