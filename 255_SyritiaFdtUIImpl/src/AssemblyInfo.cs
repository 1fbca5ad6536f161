using System.Reflection;

[assembly: AssemblyTitle("Syritia.Fdt.UIImpl")]
[assembly: AssemblyProduct("Syritia FDT views")]
