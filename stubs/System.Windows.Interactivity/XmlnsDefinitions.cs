// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
