/*
 * Provides a TextBlock whose UI Automation peer always reports itself as a control element, so
 * automation clients that walk the control view of the tree find it. The nested peer changes only
 * that answer.
 */
namespace BelneVel.WorkOnline.View
{
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;

    public class AutomationTextBlock : TextBlock
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new AutomationTextBlockAutomationPeer(this);
        }

        public class AutomationTextBlockAutomationPeer : TextBlockAutomationPeer
        {
            public AutomationTextBlockAutomationPeer(TextBlock owner)
                : base(owner)
            {
            }

            protected override bool IsControlElementCore()
            {
                return true;
            }
        }
    }
}
