using System.Windows;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Validation
{
    /// <summary>
    /// This is a dependency object, which is able to hold a configuration view model.
    /// </summary>
    public class ConfigurationViewModelBindingContainer : DependencyObject
    {
        /// <summary>
        /// Gets or sets the configuration view model.
        /// </summary>
        public IConfigurationViewModel ConfigurationViewModel
        {
            get { return (IConfigurationViewModel) GetValue(ConfigurationViewModelProperty); }
            set { SetValue(ConfigurationViewModelProperty, value); }
        }

        /// <summary>
        /// The backing dependency property for registering it with WPF
        /// </summary>
        public static readonly DependencyProperty ConfigurationViewModelProperty = DependencyProperty.Register(
            "ConfigurationViewModel",
            typeof (IConfigurationViewModel),
            typeof (ConfigurationViewModelBindingContainer),
            new PropertyMetadata(null));

    }
}
