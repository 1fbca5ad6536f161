/*
 * Exposes a ChangeBar to UI Automation as a list that reports the Selection pattern, with its id
 * and name both fixed to "ChangeBar". Its child peers are whatever the base class returns, plus
 * one RectangleAutomationPeer for each Rectangle found beneath the ChangeBar's "ChangeIndicators"
 * items control, gathered anew on each GetChildrenCore call.
 */
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Collections.Generic;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Controls.ChangeBar
{
    public class ChangeBarAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        public ChangeBarAutomationPeer(FrameworkElement owner) : base(owner)
        {
            // Holds null when the owner is some other element; GetChildrenCore reads it without a
            // check.
            ChangeBar = owner as ChangeBar;
        }

        /// <summary>
        /// The private setters are not called here, so both this flag and IsSelectionRequired stay
        /// false.
        /// </summary>
        public bool CanSelectMultiple { get; private set; }

        public ChangeBar ChangeBar { get; set; }

        public bool IsSelectionRequired { get; private set; }

        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Selection)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }

        public IRawElementProviderSimple[] GetSelection()
        {
            // Reports no selected items.
            return null;
        }


        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.List;
        }

        protected override string GetAutomationIdCore()
        {
            return "ChangeBar";
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            // The base may return null; an empty list lets AddRange below append the rectangle
            // peers.
            var children = base.GetChildrenCore() ?? new List<AutomationPeer>();

            var indicatorRectangles = ((System.Windows.Controls.ItemsControl)ChangeBar.FindName("ChangeIndicators")).GetDescendantControls<System.Windows.Shapes.Rectangle>();
            children.AddRange(indicatorRectangles.Select(item => new RectangleAutomationPeer(item)).Where(peer => peer != null).Cast<AutomationPeer>());
            return children;
        }

        protected override string GetNameCore()
        {
            return "ChangeBar";
        }
    }
}
