// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
    /// <summary>An editor showing its value through data templates.</summary>
    public class TemplateEditor : ContentControl
    {
        public static readonly DependencyProperty EditorProperty = DependencyProperty.RegisterAttached(
            "Editor", typeof(TemplateEditor), typeof(TemplateEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static TemplateEditor GetEditor(DependencyObject element) => (TemplateEditor)element?.GetValue(EditorProperty);

        public static void SetEditor(DependencyObject element, TemplateEditor value) => element.SetValue(EditorProperty, value);
    }
}
