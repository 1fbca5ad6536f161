namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// The fieldbus signals of the project (the FDT signal adapter's provider) as a script sees them.
    /// </summary>
    public interface IScriptingFieldbusProvider : IScriptingSignalProvider
    {
    }
}
