// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts.Navigation")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.DataSources")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.PointMarkers")]
