/*
 * Chooses the WPF data template for a parameter view model. It first tries a resource key built by
 * naming convention from the item's runtime type name. If no such resource is found, it tests the
 * item against a fixed chain of type checks, and the first matching check picks the key. Plain
 * PropertyViewModel items are further split by their ResourceKey. Any item matching none of the
 * checks gets "SimpleTemplate".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Atoms = Syritia.ObjectStore.DomainObjects;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// This class selects the data template for the parameters.
    /// </summary>
    public class ParameterTemplateSelectorWoV : DataTemplateSelector
    {
        /// <summary>
        /// Selects the template according to the type of the item.
        /// </summary>
        /// <param name="item">The object.</param>
        /// <param name="container">The container.</param>
        /// <returns>The DataTemplate.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item is an error here, not a request for the default template.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Resource lookup needs a FrameworkElement. For any other container, null is returned,
            // which lets WPF fall back to its default behaviour.
            FrameworkElement element = container as FrameworkElement;
            if (element == null)
            {
                return null;
            }

            string viewModelName = item.GetType().Name;

            // For example, "EnumParameterViewModel" becomes "EnumParameterTemplate". Replace
            // changes every occurrence of "ViewModel" in the name, not only the suffix.
            string templateKey = viewModelName.Replace("ViewModel", "Template");

            // TryFindResource returns null when the key is missing, so the type checks below still
            // run. The FindResource calls below instead throw if their key cannot be found in the
            // element's resource scope.
            DataTemplate template = element.TryFindResource(templateKey) as DataTemplate;
            if (template != null)
            {
                return template;
            }
            else if (item is InterpolatorParameterViewModel)
            {
                // Checks run in order and the first match wins. An item that satisfies several
                // checks gets the earliest template in this chain.
                return element.FindResource("InterpolatorParameterTemplate") as DataTemplate;
            }
            else if (item is ImageParameterViewModel)
            {
                return element.FindResource("ImageParameterTemplate") as DataTemplate;
            }
            else if (item is ControllerParametersViewModel)
            {
                return element.FindResource("ControllerParametersTemplate") as DataTemplate;
            }
            else if (item is GlobalControllerParametersViewModel)
            {
                return element.FindResource("GlobalControllerParametersTemplate") as DataTemplate;
            }
            else if (item is EnumParameterViewModel)
            {
                return element.FindResource("EnumParameterTemplate") as DataTemplate;
            }
            else if (item is BooleanParameterViewModel)
            {
                return element.FindResource("BooleanParameterTemplate") as DataTemplate;
            }
            else if (item is DividerParameterViewModel)
            {
                return element.FindResource("DividerParameterTemplate") as DataTemplate;
            }
            else if (item is StructParameterViewModel)
            {
                return element.FindResource("StructParameterTemplate") as DataTemplate;
            }
            else if (item is IFrameParameterViewModel)
            {
                return element.FindResource("FrameParameterTemplate") as DataTemplate;
            }
            else if (item is MachineRootFramesViewModel)
            {
                return element.FindResource("MachineRootFramesParameter") as DataTemplate;
            }
            else if (item is DHartParameterViewModel)
            {
                return element.FindResource("DHartParameterTemplate") as DataTemplate;
            }
            else if (item is ErrorParameterViewModel)
            {
                return element.FindResource("ErrorParameterTemplate") as DataTemplate;
            }
            else if (item is SoftBoundsParameterViewModel)
            {
                return element.FindResource("SoftBoundsParameterTemplate") as DataTemplate;
            }
            else if (item is LinearUnitParameterViewModel)
            {
                return element.FindResource("LinearUnitParameterTemplate") as DataTemplate;
            }
            else if (item is KlDynamicModelViewModel)
            {
                return element.FindResource("KLDynamicModelParameterTemplate") as DataTemplate;
            }
            else if (item is AxisHomePositionParametersViewModel)
            {
                return element.FindResource("AxisHomePositionParametersTemplate") as DataTemplate;
            }
            else if (item is TransformationViewModel || item is ExtendedTransformationViewModel)
            {
                // Both transformation view model types share one template.
                return element.FindResource("TransformationParameterTemplate") as DataTemplate;
            }
            else if (item is SpinParameterViewModel)
            {
                return element.FindResource("SpinParameterTemplate") as DataTemplate;
            }
            else if (item is ItemsPropertyViewModel)
            {
                // Tested before PropertyViewModel, so an item matching both checks gets the items
                // template and never reaches the ResourceKey switch.
                return element.FindResource("ItemsPropertyTemplate") as DataTemplate;
            }
            else if (item is PropertyViewModel)
            {
                PropertyViewModel propertyViewModel = item as PropertyViewModel;
                // For generic properties the template depends on the parameter's resource key and
                // not on its type.
                switch (propertyViewModel.ResourceKey)
                {
                    // Both keys map to the same ramp stop time template.
                    case "RedAccEmx":
                    case "RampStopTime":
                        return element.FindResource("RampStopTimeParameterTemplate") as DataTemplate;
                    case "RampUpTimeUnderLoad":
                        return element.FindResource("RampUpTimeUnderLoadParameterTemplate") as DataTemplate;
                    case "PosGainPTP":
                        return element.FindResource("PosGainPTPParameterTemplate") as DataTemplate;
                    default:
                        // Any PropertyViewModel whose key is not listed above is shown as a plain
                        // value parameter.
                        return element.FindResource("ValueParameterTemplate") as DataTemplate;
                }
            }
            else
            {
                // Items matching none of the checks above fall back to the simplest template.
                return element.FindResource("SimpleTemplate") as DataTemplate;
            }
        }
    }
}
