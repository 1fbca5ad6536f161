/*
 * Names and format strings for sim signals: with string.Format, SignalInputName and 5 give $IN[5],
 * SignalMapGenericName with Inputs and 3 gives Inputs[3].
 */
namespace LanviTix.FieldBus.Sim.Implementation
{
    internal static class Constants
    {
        public const string Behaviors = "Behaviors";
        public const string SignalInputName = "$IN[{0}]";
        public const string SignalMapNameForInputs = "Inputs";
        public const string SignalMapNameForOutputs = "Outputs"; 
        public const string SignalMapGenericName = "{0}[{1}]";
        public const string SignalOutputName = "$OUT[{0}]";
    }
}
