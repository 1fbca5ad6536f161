/*
 * Chooses MathematicallyCoupleWireTemplate for MathematicallyCoupleWireViewModel items and
 * DefaultTemplate for any other item, null included; a template property that was never set yields
 * null.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.CellConfiguration.ViewModel;

namespace BelneVel.CellConfiguration.View {
    public class WireTemplateSelector : DataTemplateSelector {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate MathematicallyCoupleWireTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            if (item is MathematicallyCoupleWireViewModel)
                return MathematicallyCoupleWireTemplate;

            return DefaultTemplate;
        }
    }
}
