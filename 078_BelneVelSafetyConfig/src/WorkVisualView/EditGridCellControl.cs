/*
 * A base WPF cell control for an edit grid that holds selection state, a bound value object and an
 * automation identifier as dependency properties. While the cell is not selected, it releases left
 * clicks that a child already marked handled, so the click keeps routing to ancestor elements.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using BelneVel.Interfaces.Safety;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class EditGridCellControl : UserControl
    {
        #region Dependency Properties

        public static readonly DependencyProperty IsSelectedProperty
            = DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                typeof(EditGridCellControl));

        public static readonly DependencyProperty ValueDataProperty
            = DependencyProperty.Register(
                "ValueData",
                typeof(IValueData),
                typeof(EditGridCellControl));

        public static readonly DependencyProperty InternalAutomationIdProperty
            = DependencyProperty.Register(
                "InternalAutomationId",
                typeof(string),
                typeof(EditGridCellControl));

        #endregion

        public EditGridCellControl()
        {
            // With handledEventsToo set to true, this handler still runs after an inner element
            // has already marked the click handled.
            AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown), true);
        }

        #region Properties

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public IValueData ValueData
        {
            get { return (IValueData)GetValue(ValueDataProperty); }
            [param: CanBeNull] set { SetValue(ValueDataProperty, value); }
        }

        public string InternalAutomationId
        {
            [return: CanBeNull]
            get { return (string)GetValue(InternalAutomationIdProperty); }
            [param: CanBeNull]
            [param: CanBeEmpty]
            set { SetValue(InternalAutomationIdProperty, value); }
        }

        #endregion

        #region Methods

        private void OnMouseLeftButtonDown(object sender,
                                           MouseButtonEventArgs args)
        {
            // While unselected, clearing Handled lets the click keep bubbling to ancestor handlers
            // that skip handled events. Once the cell is selected, whatever the child decided
            // stands.
            if (!IsSelected)
                args.Handled = false;
        }

        #endregion
    }
}
