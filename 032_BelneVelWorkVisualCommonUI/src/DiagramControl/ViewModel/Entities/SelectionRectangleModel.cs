/*
 * Rubber-band selection rectangle. Anchor is the fixed corner where the drag began, and
 * SpanRectangle stretches the rectangle to the current mouse point. Contains tests an entity's
 * centre against the rectangle.
 */
using System;
using System.Windows;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// The rubber band rectangle spanned from the anchor point to the mouse.
    /// </summary>
    public class SelectionRectangleModel : EntityModel
    {
        public SelectionRectangleModel(IViewModel parent)
            : base(parent)
        {
        }

        public Point Anchor { get; set; }

        public void SpanRectangle(Point point)
        {
            // This works for any drag direction. With Anchor (10,10) and point (4,30), Width is 6,
            // Height is 20 and Position is (7,20), so ScreenX is 4 and ScreenY is 10.
            Width = Math.Abs(point.X - Anchor.X);
            Height = Math.Abs(point.Y - Anchor.Y);
            Position = new Point((point.X + Anchor.X) / 2, (point.Y + Anchor.Y) / 2);
            DoLayout();
        }

        public bool Contains(DataEntityModel model)
        {
            // Only the entity's centre is tested, so an entity counts once its centre is inside,
            // even if it sticks out.
            return model.Position.X >= ScreenX && model.Position.X <= ScreenX + Width
                   && model.Position.Y >= ScreenY && model.Position.Y <= ScreenY + Height;
        }
    }
}
