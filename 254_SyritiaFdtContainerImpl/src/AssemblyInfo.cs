using System.Reflection;

[assembly: AssemblyTitle("Syritia.Fdt.ContainerImpl")]
[assembly: AssemblyProduct("Syritia FDT container")]
[assembly: AssemblyVersion("2.5.0.0")]
[assembly: AssemblyFileVersion("2.5.0.0")]
[assembly: AssemblyInformationalVersion("2.5.0")]
