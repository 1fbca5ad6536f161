/*
 * A TextBlock that swaps in its own automation peer, which always reports the text block as a
 * control element.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;


namespace BelneVel.Controls.TextBlock
{
    public class TextBlockExt : System.Windows.Controls.TextBlock
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // This replaces the peer WPF would otherwise create for a plain TextBlock.
            return new TextBlockExtAutomationPeer(this);
        }

        public class TextBlockExtAutomationPeer : TextBlockAutomationPeer
        {
            public TextBlockExtAutomationPeer(System.Windows.Controls.TextBlock owner) : base(owner)
            {
            }

            protected override bool IsControlElementCore()
            {
                return true;
            }
        }
    }
}
