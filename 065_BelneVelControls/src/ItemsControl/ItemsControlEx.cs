/*
 * An items control that wraps each data item in an ItemsControlExItem container and reports itself
 * to UI Automation through its own peer. That peer presents the control as a Custom control
 * element with class name "ItemsControlEx" and a fixed help text. It creates one peer per data
 * item, and each item peer reports itself as a TreeItem with class name "TreeViewItem" and offers
 * no control patterns.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using ItemsControl = System.Windows.Controls.ItemsControl;


namespace BelneVel.Controls.ItemsControl
{
    public class ItemsControlEx : System.Windows.Controls.ItemsControl
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ItemsControlExAutomationPeer(this);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ItemsControlExItem();
        }
    }

    public class ItemsControlExAutomationPeer : ItemsControlAutomationPeer
    {
        public ItemsControlExAutomationPeer(ItemsControlEx owner) : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Custom;
        }

        protected override string GetHelpTextCore()
        {
            return "Use an IItemsContol to find this element with the Landalia-UIAutomation";
        }

        /// <summary>
        /// Returning true keeps the control in the control view of the automation tree, so clients
        /// that walk only control elements still reach it.
        /// </summary>
        protected override bool IsControlElementCore()
        {
            return true;
        }

        /// <summary>
        /// The base peer calls this for each entry in Items, and the returned peer is what
        /// automation clients see as a child of this control.
        /// </summary>
        protected override ItemAutomationPeer CreateItemAutomationPeer(object item)
        {
            return new ItemsControlExItemDataAutomationPeer(item, this);
        }

        protected override string GetClassNameCore()
        {
            return "ItemsControlEx";
        }
    }

    public class ItemsControlExItemDataAutomationPeer : ItemAutomationPeer
    {
        public ItemsControlExItemDataAutomationPeer(object item, ItemsControlAutomationPeer itemsControlAutomationPeer)
            : base(item, itemsControlAutomationPeer)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.TreeItem;
        }

        /// <summary>
        /// Returns null for every pattern interface, so automation clients find no control patterns
        /// on item peers.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            return null;
        }

        protected override string GetClassNameCore()
        {
            return "TreeViewItem";
        }
    }
}
