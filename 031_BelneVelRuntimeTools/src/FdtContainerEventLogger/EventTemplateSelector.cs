/*
 * Picks a data template for a logged event by naming convention: the runtime type name plus
 * "DataTemplate", e.g. ParameterChangedEvent looks up "ParameterChangedEventDataTemplate".
 * FindResource throws when no such resource is in scope, and a null item gets no template.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.RuntimeTools.FdtContainerEventLogger;
using BelneVel.RuntimeTools.FdtContainerEventLogger.Events;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	public class EventTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null)
			{
				return null;
			}
			FrameworkElement frameworkElement = container as FrameworkElement;
			string resourceKey = string.Format("{0}DataTemplate", item.GetType().Name);
			return frameworkElement.FindResource(resourceKey) as DataTemplate;
		}
	}
}
