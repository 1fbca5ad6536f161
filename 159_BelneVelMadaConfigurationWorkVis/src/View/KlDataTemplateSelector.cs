/*
 * Picks one of three data templates for additional items according to their item type, so the XAML
 * can supply one template per type.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Windows;
    using System.Windows.Controls;
    using MadaConfiguration.ViewModel;

    public class KlDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RobotTemplate { get; set; }

        public DataTemplate PedestalTemplate { get; set; }

        public DataTemplate TenderCarriageTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var kl4000AdditionalItem = item as Kl4000AdditionalItemBase;
            if (kl4000AdditionalItem != null)
            {
                switch (kl4000AdditionalItem.AdditionalItemType)
                {
                    case Kl4000AdditionalItemType.Robot:
                        return this.RobotTemplate;
                    case Kl4000AdditionalItemType.Pedestal:
                        return this.PedestalTemplate;
                    case Kl4000AdditionalItemType.TenderCarriage:
                        return this.TenderCarriageTemplate;
                }
            }

            // Items that are not additional items, and types that have no case above, go to the
            // base selector. A template property that was never set makes the selector return
            // null.
            return base.SelectTemplate(item, container);
        }
    }
}
