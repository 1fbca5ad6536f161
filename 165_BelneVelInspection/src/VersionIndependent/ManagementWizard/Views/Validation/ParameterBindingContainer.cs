using System.Windows;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Validation
{
    /// <summary>
    /// This is a dependency object, which is able to hold the parameter adapter.
    /// </summary>
    public class ParameterBindingContainer : DependencyObject
    {
        /// <summary>
        /// Gets or sets the parameter adapter.
        /// </summary>
        /// <value>The parameter adapter.</value>
        public ParameterAdapter BoundParameter
        {
            get { return (ParameterAdapter) GetValue(BoundParameterProperty); }
            set { SetValue(BoundParameterProperty, value); }
        }

        /// <summary>
        /// The _bound parameter property
        /// </summary>
        public static readonly DependencyProperty BoundParameterProperty = DependencyProperty.Register(
            "BoundParameter",
            typeof (ParameterAdapter),
            typeof (ParameterBindingContainer),
            new PropertyMetadata(null));
    }
}
