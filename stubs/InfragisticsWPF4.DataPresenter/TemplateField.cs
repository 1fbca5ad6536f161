// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>A field whose cells are shown and edited through data templates.</summary>
    public class TemplateField : Field
    {
        public DataTemplateSelector DisplayTemplateSelector { get; set; }

        public DataTemplateSelector EditTemplateSelector { get; set; }
    }
}
