/*
 * Auto-scrolling container that scrolls only as far as needed to bring a point into view. It keeps
 * its scroll position when a focused child is already at least partly visible.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.Dtms.Common.UserInterface
{
    [ToolboxItem(false)]
    public class ExtendedScrollableControl : ScrollableControl
    {
        public ExtendedScrollableControl()
        {
            AutoScroll = true;
        }

        public void ScrollTo(int x, int y)
        {
            // AutoScrollPosition is negative while scrolled, so it is negated to get the current
            // offset.
            Point position = new Point(Adjust(-AutoScrollPosition.X, ClientSize.Width, x),
                                       Adjust(-AutoScrollPosition.Y, ClientSize.Height, y));
            AutoScrollPosition = position;
        }

        // Helpers

        protected override Point ScrollToControl(Control activeControl)
        {
            if (activeControl != null)
            {
                // A child's Location is in client coordinates, so any overlap with the client area
                // counts as visible, and returning the current position prevents a jump.
                if (new Rectangle(Point.Empty, ClientSize).IntersectsWith(new Rectangle(activeControl.Location, activeControl.Size)))
                {
                    return AutoScrollPosition;
                }
            }
            return base.ScrollToControl(activeControl);
        }

        private static int Adjust(int currentPosition, int size, int visiblePosition)
        {
            // Example with offset 100 and width 200: target 350 lies past 300, so the offset
            // becomes 150 and the target sits at the right edge. Target 150 lies within 100..300,
            // so the offset stays. Target 50 scrolls to 50.
            if (currentPosition + size < visiblePosition)
            {
                return visiblePosition - size;
            }
            else if (currentPosition <= visiblePosition)
            {
                return currentPosition;
            }
            else
            {
                return visiblePosition;
            }
        }
    }
}
