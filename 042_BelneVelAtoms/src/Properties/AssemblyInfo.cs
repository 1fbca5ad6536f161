using System.Runtime.CompilerServices;

// The implementations of the atoms read and write descriptions through the internal helpers.
[assembly: InternalsVisibleTo("BelneVel.AtomsImpl")]
