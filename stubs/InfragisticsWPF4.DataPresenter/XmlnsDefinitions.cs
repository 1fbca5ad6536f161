// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]
