/*
 * Hands out OnlineVariableMonitor instances over the connector's variable watcher, rewriting each
 * requested path into slash-separated form first. GetVariable is a one-shot read built on a
 * monitor that is disposed immediately.
 */
using System;
using System.Linq;
using BelneVel.Contracts.DataAccess;
using BelneVel.KrlController.Core.Memory;

namespace LanviTix.Programming.Online.KrlController
{
    internal sealed class OnlineVariables : IVariables
    {
        private readonly IControllerConnector connector;
        private bool disposed;

        public OnlineVariables(IControllerConnector connector)
        {
            this.connector = connector ?? throw new ArgumentNullException(nameof(connector));
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        public IVariable? GetVariable(VariableIdentifier variableIdentifier)
        {
            // Disposing the monitor removes the variable from the watcher again when no other
            // monitor still counts it and it was not there before; each call builds a new monitor,
            // which refreshes the watcher.
            using var monitor = this.RegisterMonitor(variableIdentifier);
            return monitor.Variable;
        }

        public IVariableMonitor RegisterMonitor(VariableIdentifier variableIdentifier)
        {
            return new OnlineVariableMonitor(
                new DataIdentifier(variableIdentifier.Name, GetKssAdjustedPath(variableIdentifier.Path)),
                this.connector.VariableWatcher);
        }

        public void UpdateVariable(VariableIdentifier variableIdentifier, string newValue)
        {
            throw new NotSupportedException("Updating variables is not supported.");
        }

        /// <summary>
        /// Splits on both slash kinds and drops empty segments, then rebuilds with forward slashes
        /// and passes the last segment through AdjustOperate. Examples: "Foo" gives "/R1/Foo",
        /// "A\B\$operate_x" gives "/A/B/$OPERATE", and null, blank or "//" give an empty string.
        /// </summary>
        private static string GetKssAdjustedPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            var segments = path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
            {
                return string.Empty;
            }

            if (segments.Length == 1)
            {
                return "/R1/" + AdjustOperate(segments[0]);
            }

            return "/" + string.Join("/", segments.Take(segments.Length - 1)) + "/" + AdjustOperate(segments.Last());
        }

        private static string AdjustOperate(string name)
        {
            return name.StartsWith("$OPERATE", StringComparison.InvariantCultureIgnoreCase) ? "$OPERATE" : name;
        }

        private void Dispose(bool disposing)
        {
            // Nothing is held apart from the flag; the connector is not disposed here.
            if (this.disposed || !disposing)
            {
                this.disposed = true;
                return;
            }

            this.disposed = true;
        }
    }
}
