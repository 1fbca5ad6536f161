using System.Runtime.CompilerServices;

// The runtime tools (031) export the controller's PROFINET configuration through the IPPNIO factory.
[assembly: InternalsVisibleTo("BelneVel.RuntimeTools")]
