using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BelneVel.KrlInterpreter")]
