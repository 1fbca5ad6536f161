/*
 * Chooses a sidebar entry template by resource keys looked up from the container outward. Parent
 * pages get the parent template when its key is set and found, jump-enabled pages get the jump
 * template, and all others get the default. TryFindResource runs on every call, so a key that is
 * not found gives a null template rather than an exception.
 */
namespace BelneVel.Controls.Wizard.TemplateSelector
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///
    /// https://stackoverflow.com/questions/22329502/how-to-define-datatemplateselector-to-set-datatemplate-based-on-parent-control
    /// </summary>
    public class SideBarNavigationTypeTemplateSelector : DataTemplateSelector
    {
        public string DefaultDataTemplateKey { get; set; }

        public string JumpEnabledDataTemplateKey { get; set; }

        public string ParentDataTemplateKey { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            if (element == null)
            {
                // Resource lookup needs a FrameworkElement, so any other container throws.
                throw new ArgumentException("container is no FrameworkElement.");
            }

            var defaultTemplate = element.TryFindResource(DefaultDataTemplateKey) as DataTemplate;
            var jumpEnabledTemplate = element.TryFindResource(JumpEnabledDataTemplateKey) as DataTemplate;

            DataTemplate parentTemplate = null;

            // The parent key is optional; without it, a parent page falls through to the later
            // checks and gets the jump template if it is also jump-enabled.
            if (!string.IsNullOrEmpty(ParentDataTemplateKey))
            {
                parentTemplate = element.TryFindResource(ParentDataTemplateKey) as DataTemplate;
            }

            if (item is Wizard.Contracts.IWizardParentPageViewModel && parentTemplate != null)
            {
                return parentTemplate;
            }
            else if (item is Wizard.Contracts.IJumpEnabledWizardPageViewModel)
            {
                return jumpEnabledTemplate;
            }

            return defaultTemplate;
        }
    }
}
