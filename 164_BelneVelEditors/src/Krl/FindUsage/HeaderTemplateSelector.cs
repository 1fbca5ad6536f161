/*
 * Selects a header template by key from a resource dictionary loaded from Templates.xaml on first
 * access. That dictionary is cached in a static field shared by all instances, and SelectTemplate
 * ignores the item, yielding null when the keyed entry is not a DataTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class HeaderTemplateSelector : DataTemplateSelector
    {
        private static ResourceDictionary templates;
        private readonly string templateName;

        public HeaderTemplateSelector(string templateName)
        {
            this.templateName = templateName;
        }

        public static ResourceDictionary Templates => templates ?? (templates = new ResourceDictionary() { Source = new Uri("pack://application:,,,/BelneVel.Editors;component/Krl/FindUsage/Templates.xaml", UriKind.RelativeOrAbsolute) });

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return Templates[this.templateName] as DataTemplate;
        }
    }
}
