/*
 * Row for adding a new watch variable: a committed non-empty name is passed to the monitoring
 * service's AddVariable and shown as this row's name. Setting value, path or group, loading
 * children and asking for the identifier all throw NotSupportedException, so only the name can be
 * edited here.
 */
using System;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Rows
{
    internal sealed class AddVariableViewRow : RowBase
    {
        public AddVariableViewRow(VariablesGrid owner, IVariableMonitoring variableMonitoring, IVariableReference variableReference)
            : base(owner, variableMonitoring, variableReference)
        {
        }

        protected override void SetNewName(string value)
        {
            // A null or empty entry is ignored, so no variable is added and the shown name stays
            // unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            VariableMonitoring?.AddVariable(value);
            SetName(value); // Optimization so no rebuild of all watchwindow rows is needed, because path is not set
        }

        protected override void SetNewValue(string value) => throw new NotSupportedException();
        protected override void SetNewPath(string value) => throw new NotSupportedException();
        protected override void SetNewGroupName(string value) => throw new NotSupportedException();
        protected override void LoadChilds() => throw new NotSupportedException();
        public override string GetKrlIdentifier() => throw new NotSupportedException();
    }
}
