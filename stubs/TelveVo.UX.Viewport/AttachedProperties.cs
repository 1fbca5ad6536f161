// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Viewport
{
    /// <summary>Attached properties of the viewport's visuals.</summary>
    public static class AttachedProperties
    {
        public static readonly DependencyProperty NameProperty = DependencyProperty.RegisterAttached(
            "Name", typeof(string), typeof(AttachedProperties), new PropertyMetadata(null));

        public static string GetName(DependencyObject element) => (string)element.GetValue(NameProperty);

        public static void SetName(DependencyObject element, string value) => element.SetValue(NameProperty, value);
    }
}
