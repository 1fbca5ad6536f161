using System.Runtime.CompilerServices;

// The fieldbus configuration scripting API (134) reads the settings pages' value lists (Extentions, the compatibility
// table) and writes module parameters through ParametersWriter, as the settings pages do.
[assembly: InternalsVisibleTo("Landalia.WorkVisual.Scripting.FieldbusConfiguration")]
