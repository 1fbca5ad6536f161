using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BelneVel.KrlInterpreter")]
[assembly: InternalsVisibleTo("Landalia.MachineConfig")]
