/*
 * Describes a single change-indicator rectangle to UI Automation with the fixed id and name
 * "Rectangle", and with help text taken from the string form of its Fill brush.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Shapes;

namespace BelneVel.Controls.ChangeBar
{
    public class RectangleAutomationPeer : FrameworkElementAutomationPeer
    {
        public RectangleAutomationPeer(FrameworkElement owner) : base(owner)
        {
            // Holds null when the owner is not a Rectangle.
            Rectangle = owner as Rectangle;
        }

        public Rectangle Rectangle { get; set; }

        #region Methods

        /// <summary>
        /// Reports no Value pattern, since this peer provides no value.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                return null;
            }

            // Every other pattern is left to the base peer.
            return base.GetPattern(patternInterface);
        }

        #endregion

        #region Overrides

        protected override string GetAutomationIdCore()
        {
            return "Rectangle";
        }

        protected override string GetHelpTextCore()
        {
            // For a SolidColorBrush fill this yields its color as text, such as "#FFFF0000" for
            // opaque red.
            return Rectangle.Fill.ToString();
        }

        protected override string GetNameCore()
        {
            return "Rectangle";
        }

        #endregion
    }
}
