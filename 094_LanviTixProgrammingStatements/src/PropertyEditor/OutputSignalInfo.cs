/*
 * Builds the property-editor rows that list what a statement's digital output is connected to. The
 * factory reaches the executor's digital output signal map through the statement's routine and
 * program, and returns null if any link in that chain is missing. GetProperties first converts the
 * one-based output index into the map's own index. It then yields one row per connected external
 * port, followed by one row per connected external signal.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.Properties;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    public sealed class OutputSignalInfo : IPropertyProvider
    {
        public OutputSignalInfo(ISignalMap outputSignalMap, int outputIndex)
        {
            OutputSignalMap = outputSignalMap;
            OutputIndex = outputIndex;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // Converts once per enumeration; a map whose StartIndex is 0 turns output 1 into 0.
            var index = GetSimOutputIndexFromKrcIndex(OutputIndex);
            // Shared by both loops, so numbering continues: two ports and one signal yield
            // Signal1, Signal2, Signal3.
            var signalNumber = 1;

            // gather the signal map connections
            foreach (var portTuple in OutputSignalMap.ConnectedExternalPorts.Where(t => t.Item1 == index))
            {
                // Only the map and port are used; the first item matched the converted index in
                // the filter above.
                var (_, map, port) = portTuple;

                // The description is a lambda, so names are read each time the value is requested,
                // not when the row is built.
                yield return PropertySetup
                                .For(
                                     "Signal" + signalNumber,
                                     () => GetPortDescription(map, port))
                                .WithGroup(Resources.SignalConnectionCategory)
                                .WithDisplayName(string.Format(Resources.SignalConnectionN, signalNumber));
                signalNumber++;
            }

            foreach (var portSignal in OutputSignalMap.ConnectedExternalSignals
                                                      .Where(t => t.Item1 == index)
                                                      .Select(t => t.Item2))
            {
                yield return PropertySetup
                                .For(
                                     "Signal" + signalNumber,
                                     () => GetSignalDescription(portSignal))
                                .WithGroup(Resources.SignalConnectionCategory)
                                .WithDisplayName(string.Format(Resources.SignalConnectionN, signalNumber));
                signalNumber++;
            }
        }

        public ISignalMap OutputSignalMap { get; }

        public int OutputIndex { get; }

        public static OutputSignalInfo CreateOutputSignalInfo(IStatement statement, int outputIndex)
        {
            var signalMap = GetOutputSignalMap(statement);

            // With no executor output map the caller gets null rather than an empty provider.
            return signalMap is null ? null : new OutputSignalInfo(signalMap, outputIndex);
        }

        private static string GetPortDescription(ISignalMap map, int port)
        {
            // For example a component "Cell" with map "Out" and port 4 gives "Cell.Out 4".
            return $"{((INamed)map.Node.Component).Name}.{((INamed)map).Name} {port}";
        }

        private static string GetSignalDescription(ISignal signal)
        {
            return ((INamed)signal.Node.Component).Name + "." + signal.Name;
        }

        private static ISignalMap GetOutputSignalMap(IStatement statement)
        {
            return statement.Routine?.Program?.Executor?.DigitalOutputSignals;
        }

        /// <summary>
        /// Example: krcIndex 3 with StartIndex 10 gives 3 - 1 + 10 = 12.
        /// </summary>
        private int GetSimOutputIndexFromKrcIndex(int krcIndex) => krcIndex - 1 + OutputSignalMap.StartIndex;
    }
}
