/*
 * Attached property IsAccessRightControl that adds an AccessRightsAdorner over a FrameworkElement
 * whose DataContext is a PropertyViewModel. This happens only when the entry assembly's GUID
 * equals the catalog editor tool GUID. When the element has no adorner layer yet, attaching is
 * retried once on Loaded.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Runtime.InteropServices;

using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    public class Rights : DependencyObject
    {
        public static bool GetIsAccessRightControl(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAccessRightControlProperty);
        }

        public static void SetIsAccessRightControl(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAccessRightControlProperty, value);
        }

        public static readonly DependencyProperty IsAccessRightControlProperty =
            DependencyProperty.RegisterAttached("IsAccessRightControl", typeof(bool), typeof(Rights), new UIPropertyMetadata(false, IsAccessRightControlChanged));

        static Guid toolGuid = Guid.Empty;
        public static Guid CurrentToolGuid
        {
            get
            {
                // Reads the entry assembly's GuidAttribute and caches it. With no entry assembly,
                // or without exactly one GuidAttribute, nothing is cached and the lookup repeats
                // on the next access.
                if (toolGuid == Guid.Empty)
                {
                    var assembly = Assembly.GetEntryAssembly();
                    if (assembly != null)
                    {
                        object[] guidAttributes = assembly.GetCustomAttributes(typeof(GuidAttribute), false);
                        if (guidAttributes.Length == 1)
                        {
                            var attribute = (GuidAttribute)guidAttributes[0];
                            toolGuid = new Guid(attribute.Value);
                        }
                    }
                }
                return toolGuid;
            }
        }

        private static void IsAccessRightControlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Checked before anything else, so in any other tool the property has no effect
            // whatever its value.
            if (CurrentToolGuid != KnownTools.CatalogEditor)
                return;

            var element = d as FrameworkElement;
            if (element == null)
                return;

            var propertyVm = element.DataContext as PropertyViewModel;
            if (propertyVm == null)
                return;

            var layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
            {
                // Deferred until Loaded because the adorner layer is found only through the
                // element's visual ancestors.
                element.Loaded += OnElementLoaded;
                return;
            }
            var adorner = new AccessRightsAdorner(element, propertyVm);
            layer.Add(adorner);
        }

        private static void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            // Unsubscribes before retrying so the handler runs at most once per deferral; the
            // change handler does not use the default args.
            element.Loaded -= OnElementLoaded;
            IsAccessRightControlChanged(element, default(DependencyPropertyChangedEventArgs));
        }
    }
}
