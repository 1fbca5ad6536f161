using System.Reflection;

[assembly: AssemblyTitle("FDTResources")]
[assembly: AssemblyProduct("Syritia FDT views")]
