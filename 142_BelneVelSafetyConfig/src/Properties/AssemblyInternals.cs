using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BelneVel.SafetyConfig")]
