using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace BelneVel.Common.KfdXml.ParameterLists
{
    /// <summary>
    /// The view of a parameter list: one row per parameter of the list (its DataContext, the list's root element),
    /// showing the parameter's label and value.
    /// </summary>
    public class ParamListControl : UserControl
    {
        private readonly StackPanel rows = new StackPanel();

        public ParamListControl()
        {
            Content = new ScrollViewer { Content = rows, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            rows.Children.Clear();
            var list = e.NewValue as XElement;
            if (list == null)
            {
                return;
            }

            foreach (var parameter in list.Descendants().Where(p => p.Attribute("Value") != null))
            {
                var label = (string)parameter.Attribute("Label") ?? (string)parameter.Attribute("Key") ?? parameter.Name.LocalName;
                rows.Children.Add(new TextBlock { Text = label + ": " + (string)parameter.Attribute("Value") });
            }
        }
    }
}
