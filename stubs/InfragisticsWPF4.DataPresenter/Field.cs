// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>One column of a field layout.</summary>
    public class Field : FieldItem
    {
        public string Name { get; set; }

        public object Label { get; set; }

        public object ToolTip { get; set; }

        public Visibility Visibility { get; set; }

        public FieldLength? Width { get; set; }

        public BindingType BindingType { get; set; }

        public BindingBase AlternateBinding { get; set; }

        public bool? AllowRecordFiltering { get; set; }

        public object DataContext { get; set; }
    }
}
