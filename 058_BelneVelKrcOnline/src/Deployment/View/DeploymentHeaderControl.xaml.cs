/*
 * Header control that exposes Header and Description as dependency properties, so they can be set
 * or bound from XAML. Each property's change callback copies the new string into the matching
 * named text block. Both default to an empty string.
 */
namespace BelneVel.KrcOnline.Deployment.View
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DeploymentHeaderControl.xaml
    /// </summary>
    public partial class DeploymentHeaderControl : UserControl
    {
        /// <summary>
        /// WPF does not invoke the change callback for the empty default value, so the text block
        /// keeps its XAML content until a value is actually set.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(String), typeof(DeploymentHeaderControl), new UIPropertyMetadata(String.Empty, OnDescriptionChanged));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(String), typeof(DeploymentHeaderControl), new UIPropertyMetadata(String.Empty, OnHeaderChanged));

        public DeploymentHeaderControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The wrapper goes through GetValue and SetValue, so setting it in code and binding to it
        /// both run the same change callback.
        /// </summary>
        public String Description
        {
            get
            {
                return (String)this.GetValue(DescriptionProperty);
            }

            set
            {
                this.SetValue(DescriptionProperty, value);
            }
        }

        public String Header
        {
            get
            {
                return (String)this.GetValue(HeaderProperty);
            }

            set
            {
                this.SetValue(HeaderProperty, value);
            }
        }

        /// <summary>
        /// Writes straight into the text block named in the XAML, so the new value shows without a
        /// binding; the type check skips objects of any other type.
        /// </summary>
        private static void OnDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DeploymentHeaderControl;

            if (control != null)
            {
                control.DesctiptionTextBlock.Text = (String)e.NewValue;
            }
        }

        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DeploymentHeaderControl;

            if (control != null)
            {
                control.HeaderTextBlock.Text = (String)e.NewValue;
            }
        }
    }
}
