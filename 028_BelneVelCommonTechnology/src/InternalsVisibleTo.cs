using System.Runtime.CompilerServices;

// The ILF technology manager of the 3D host (135) runs the commands of the current inline form provider for its
// soft key menus itself (Command.Execute).
[assembly: InternalsVisibleTo("LanviTix.TechnologyManager")]
