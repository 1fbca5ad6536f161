/*
 * Child row for one field of a structure or one element of an array or list, created by
 * RowBase.UpdateComponents with the raw value it stands for. UpdateValue stores that raw value,
 * shows its formatted text, rebuilds or refreshes its own children from it and recomputes whether
 * it can be edited. LoadChilds replays the stored value so that a later LoadAll pass can add more
 * children. Edits are written back through the monitoring service, using an identifier built by
 * walking up the Parent chain.
 */
using System;
using System.Collections;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Memory;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Rows;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;
using VariableState = LanviTix.ProgrammingCore.Debugging.VariableMonitoring.VariableState;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Rows
{
    internal class ComponentRow : RowBase
    {
        /// <summary>
        /// Unformatted value from the last UpdateValue call, kept so children can be rebuilt later
        /// and list values can be detected as read-only.
        /// </summary>
        private object originalValue;

        public ComponentRow(RowBase parent)
            : base(parent.Owner, parent.VariableMonitoring, parent.VariableReference)
        {
            Parent = parent;
        }

        public ComponentRow(RowBase parent, string name, object originalValue, bool isArrayItem)
            : base(parent.Owner, parent.VariableMonitoring, parent.VariableReference)
        {
            Parent = parent;
            IsArrayItem = isArrayItem;

            UpdateName(name);
            UpdateValue(originalValue);
        }

        public RowBase Parent { get; }

        public bool IsArrayItem { get; }

        public void UpdateValue(object value)
        {
            originalValue = value;
            SetValue(FormatValue(value));

            UpdateComponents(value);
            UpdateIsReadOnly();
        }

        public void UpdateIsReadOnly()
        {
            SetIsReadOnly(GetIsReadOnly());
        }

        protected override void LoadChilds()
        {
            UpdateComponents(originalValue);
        }

        protected override void SetNewName(string value) => throw new NotSupportedException();

        protected override void SetNewValue(string value)
        {
            // The identifier addresses this component inside the monitored variable, while the
            // path comes from the VariableReference shared by the whole row tree.
            VariableMonitoring.UpdateVariable(GetKrlIdentifier(), VariableReference.Description.Path, value);
            SetValue(value); // Optimization so no pulling of values are needed, because they are known already
        }

        protected override void SetNewPath(string value) => throw new NotSupportedException();
        protected override void SetNewGroupName(string value) => throw new NotSupportedException();

        public override string GetKrlIdentifier()
        {
            // Array items append their index text directly, while structure fields use a dot:
            // parent identifier POS with item name [3] gives POS[3], and with field X gives POS.X.
            if (IsArrayItem)
            {
                return Parent.GetKrlIdentifier().TrimEnd('[', ',', ']') + Name;
            }

            return Parent.GetKrlIdentifier() + "." + Name;
        }

        private bool GetIsReadOnly()
        {
            if (VariableMonitoring == null || VariableReference == null)
            {
                return true;
            }

            if (!VariableMonitoring.IsSetValueSupported)
            {
                return true;
            }

            if (VariableReference.State != VariableState.Valid && VariableReference.State != VariableState.Dead)
            {
                return true;
            }

            if (originalValue is IList)
            {
                return true;
            }

            return false;
        }

        private void UpdateName(string value)
        {
            SetName(value); // Optimization so no rebuild of all watchwindow rows is needed, because path is not set
        }
    }
}
