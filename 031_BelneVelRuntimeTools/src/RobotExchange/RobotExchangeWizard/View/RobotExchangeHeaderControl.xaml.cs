/*
 * User control that shows a header string and a description string, each a dependency property
 * with an empty-string default. Change callbacks copy each new value straight into the matching
 * text block of the control's XAML. The text blocks therefore follow values set in code, by styles
 * or through bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View
{
    public partial class RobotExchangeHeaderControl : UserControl
    {
        /// <summary>
        /// The default value does not raise the callback. The text block keeps its XAML text until
        /// a different value is set.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(RobotExchangeHeaderControl),
            new UIPropertyMetadata(string.Empty, OnDescriptionChanged));

        public static readonly DependencyProperty HeaderProperty =
           DependencyProperty.Register("Header", typeof(string), typeof(RobotExchangeHeaderControl),
           new UIPropertyMetadata(string.Empty, OnHeaderChanged));

        public RobotExchangeHeaderControl()
        {
            this.InitializeComponent();
        }

        public string Description
        { 
            get { return (string)this.GetValue(DescriptionProperty); }
            set { this.SetValue(DescriptionProperty, value); }
        }

        public string Header
        { 
            get { return (string) this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        private static void OnDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var robotExchangesHeader = d as RobotExchangeHeaderControl;

            if (robotExchangesHeader != null)
            {
                // A value reaches the text block only through this callback, not through a XAML
                // binding.
                robotExchangesHeader.DescriptionTextBlock.Text = (string) e.NewValue;
            }
        }

        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var robotExchangesHeader = d as RobotExchangeHeaderControl;

            if (robotExchangesHeader != null)
            {
                robotExchangesHeader.HeaderTextBlock.Text = (string) e.NewValue;
            }
        }
    }
}
