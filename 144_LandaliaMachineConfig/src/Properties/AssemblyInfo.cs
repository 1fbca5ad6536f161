using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MachineConfig.Tests")]
