/*
 * Attached property IsEnabled that, when its value changes, puts a ParameterValidationAdorner over
 * a FrameworkElement whose DataContext is a PropertyViewModel. If the element has no adorner layer
 * yet, the work is retried once on its Loaded event.
 */
using System.Windows;
using System.Windows.Documents;
using BelneVel.MadaConfiguration.ViewModel;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    public class ParameterValidation : DependencyObject
    {
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ParameterValidation), new UIPropertyMetadata(false, IsEnabledChanged));

        private static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element == null)
                return;
            var layer = AdornerLayer.GetAdornerLayer(element);

            // An element without a PropertyViewModel DataContext at this moment gets no adorner
            // and no later retry.
            var propertyVm = element.DataContext as PropertyViewModel;
            if (propertyVm == null)
                return;
            if (layer == null)
            {
                // GetAdornerLayer finds no layer while the element has no adorner-hosting
                // ancestor, so attaching waits for Loaded.
                element.Loaded += OnElementLoaded;
                return;
            }
            var adorner = new ParameterValidationAdorner(element, propertyVm);
            layer.Add(adorner);
        }

        private static void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            // Unsubscribes first so the handler runs only once; default event args are passed
            // because IsEnabledChanged does not read them.
            element.Loaded -= OnElementLoaded;
            IsEnabledChanged(element, default(DependencyPropertyChangedEventArgs));
        }
    }
}
