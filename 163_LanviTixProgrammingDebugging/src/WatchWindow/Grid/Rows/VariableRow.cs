/*
 * Shows one watched variable as a grid row, mirroring an IVariableReference from the variable
 * monitoring service. The constructor subscribes to the reference's description, value, type and
 * state events and to the service's set-value support, then fills every displayed property once.
 * Each event afterwards refreshes only the properties it affects. Edits from the grid to value,
 * name or path are sent back to the service, while a new group name is written into the
 * description. Child component rows are rebuilt from the variable's value: synchronously at
 * construction and through the owner's dispatcher afterwards. Dispose removes the event
 * subscriptions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;
using LanviTix.Programming.Debugging.Properties;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Rows
{
    internal sealed class VariableRow : RowBase, IDeletableRow, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set on the first Dispose, so later calls skip the unsubscribing.
        /// </summary>
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// UpdateIsReadOnly runs before UpdateComponents, so its loop only reaches the components
        /// that exist at that point.
        /// </summary>
        public VariableRow(VariablesGrid owner, IVariableMonitoring variableMonitoring, IVariableReference variableReference) : base(owner, variableMonitoring, variableReference)
        {
            VariableMonitoring.IsSetValueSupportedChanged += OnIsSetValueSupportedChanged;
            VariableReference.DescriptionChanged += OnDescriptionChanged;
            VariableReference.ValueChanged += OnValueChanged;
            VariableReference.TypeChanged += OnTypeChanged;
            VariableReference.StateChanged += OnStateChanged;
            UpdateName();
            UpdateValue();
            UpdatePath();
            UpdateValueAvailable();
            UpdateGroupName();
            UpdateImageSource();
            UpdateIsReadOnly();
            UpdateComponents();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the child rows first, then asks the monitoring service to remove the variable; it
        /// does not unsubscribe, which is left to Dispose.
        /// </summary>
        public void Delete()
        {
            if (VariableReference == null)
            {
                return;
            }

            ClearComponents();

            VariableMonitoring.RemoveVariable(VariableReference);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Builds the change on a clone of the description, so the current description is not
        /// modified here; the service receives the reference and the new description. SetNewName
        /// keeps the path, and SetNewPath keeps the name.
        /// </summary>
        public void ChangeVariable(string newName, string newPath)
        {
            var description = VariableReference.Description.Clone();
            description.Name = newName;
            description.Path = newPath;

            VariableMonitoring.ChangeVariable(VariableReference, description);
        }

        /// <summary>
        /// Sends the text keyed by the current name and path, then shows the entered string; a
        /// later ValueChanged replaces it with the formatted value.
        /// </summary>
        protected override void SetNewValue(string value)
        {
            VariableMonitoring.UpdateVariable(VariableReference.Description.Name, VariableReference.Description.Path, value);
            SetValue(value);
        }

        protected override void SetNewName(string value)
        {
            ChangeVariable(value, Path);
        }

        /// <summary>
        /// Unlike name and path, the group is written straight into the live description. The
        /// comparison is case-sensitive, so changing "Motion" to "motion" counts as a change even
        /// though GroupFilter matches names ignoring case. A null current group throws.
        /// Owner.UpdateGroupFilter then refreshes the filter's group list.
        /// </summary>
        protected override void SetNewGroupName(string value)
        {
            if (VariableReference?.Description == null)
            {
                return;
            }

            if (VariableReference.Description.Group.Equals(value))
            {
                return;
            }

            VariableReference.Description.Group = value;

            SetGroupName(value);
            Owner.UpdateGroupFilter();
        }

        protected override void SetNewPath(string value)
        {
            ChangeVariable(Name, value);
        }

        protected override void LoadChilds()
        {
            // Child rows are loaded through the dispatcher rather than inline.
            BeginUpdateComponents();
        }

        public override string GetKrlIdentifier()
        {
            return VariableReference.Description.Name;
        }

        private void UpdateName()
        {
            SetName(VariableReference != null ? VariableReference.Description.Name : string.Empty);
        }

        private void UpdateValue()
        {
            SetValue(GetValue());
        }

        private void UpdateImageSource()
        {
            SetImageSource(GetImage());
        }

        private void UpdatePath()
        {
            SetPath(VariableReference != null ? VariableReference.Description.Path : string.Empty);
        }

        private void UpdateGroupName()
        {
            SetGroupName(VariableReference != null ? VariableReference.Description.Group : string.Empty);
        }

        private void UpdateValueAvailable()
        {
            // Only the Ok state counts as having a value available.
            SetValueAvailable(VariableReference.State == VariableState.Ok);
        }

        private void UpdateIsReadOnly()
        {
            SetIsReadOnly(GetIsReadOnly());

            // The foreach casts each entry of Components to ComponentRow; any other row type there
            // throws InvalidCastException.
            foreach (ComponentRow component in Components)
            {
                component.UpdateIsReadOnly();
            }
        }

        /// <summary>
        /// Non-Ok states show status text instead of the value; Ok, and any state not listed in the
        /// switch, falls through to FormatValue.
        /// </summary>
        private string GetValue()
        {
            var value = VariableReference.Value;

            switch (VariableReference.State)
            {
                case VariableState.Uninitialized:
                    return string.Empty;

                case VariableState.DoesntExist:
                    return Resources.DataDoesNotExist;

                case VariableState.NotAvailable:
                    var errorInfo = value as string;
                    // A NotAvailable value carries error text when it is a non-empty string:
                    // "timeout" shows the not-available message followed by "(timeout)". Any other
                    // value shows the message alone.
                    if (value == null || string.IsNullOrEmpty(errorInfo))
                    {
                        return Resources.DataNotAvailable;
                    }
                    return string.Format("{0} ({1})", Resources.DataNotAvailable, errorInfo);

                case VariableState.Error:
                    return VariableReference.ErrorDescription;
            }

            return FormatValue(value);
        }

        private string GetImage()
        {
            if (VariableReference == null)
            {
                return string.Empty;
            }

            var variableState = VariableReference.State;
            // These two states show the error icon whatever the variable's type is.
            if (variableState == VariableState.DoesntExist || variableState == VariableState.Error)
            {
                return DebuggingIconNames.ProgramVariableErrorIcon;
            }

            return GetImageFromType();
        }

        private string GetImageFromType()
        {
            switch (VariableReference.Type)
            {
                case VariableType.BOOL:
                    return DebuggingIconNames.ProgramVariableBoolIcon;

                case VariableType.Array:
                    return DebuggingIconNames.ProgramVariableArrayIcon;

                case VariableType.Character:
                    return DebuggingIconNames.ProgramVariableCharIcon;

                case VariableType.Enum:
                    return DebuggingIconNames.ProgramVariableEnumIcon;

                case VariableType.Error:
                    return DebuggingIconNames.ProgramVariableErrorIcon;

                case VariableType.Number:
                    return DebuggingIconNames.ProgramVariableNumberIcon;

                case VariableType.Structure:
                    return DebuggingIconNames.ProgramVariableStructIcon;

                case VariableType.StringList:
                    return DebuggingIconNames.ProgramVariableTextIcon;

                case VariableType.Signal:
                    return DebuggingIconNames.ProgramVariableSignalIcon;

                case VariableType.Expression:
                    return DebuggingIconNames.ProgramVariableExpressionIcon;

                default:
                    return DebuggingIconNames.ProgramVariableIcon;
            }
        }

        /// <summary>
        /// A row is editable only when the service supports setting values, the state is Ok or
        /// Uninitialized and the value is not an IList. Example: an Ok number is editable, an Ok
        /// list value is read-only, and every value is read-only while the service cannot set
        /// values.
        /// </summary>
        private bool GetIsReadOnly()
        {
            if (VariableMonitoring.IsSetValueSupported)
            {
                if (VariableReference.State == VariableState.Ok ||
                    VariableReference.State == VariableState.Uninitialized)
                {
                    return VariableReference.Value is IList;
                }
            }

            return true;
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    VariableMonitoring.IsSetValueSupportedChanged -= OnIsSetValueSupportedChanged;
                    VariableReference.DescriptionChanged -= OnDescriptionChanged;
                    VariableReference.ValueChanged -= OnValueChanged;
                    VariableReference.TypeChanged -= OnTypeChanged;
                    VariableReference.StateChanged -= OnStateChanged;
                }
            }

            disposed = true;
        }

        private void OnIsSetValueSupportedChanged(object sender, EventArgs e)
        {
            UpdateIsReadOnly();
        }

        /// <summary>
        /// Refreshes availability and icon before the text and the read-only flag; unlike a value
        /// change, this does not rebuild components.
        /// </summary>
        private void OnStateChanged(object sender, EventArgs e)
        {
            UpdateValueAvailable();
            UpdateImageSource();
            
            UpdateValue();
            UpdateIsReadOnly();
        }

        private void OnDescriptionChanged(object sender, EventArgs e)
        {
            UpdateName();
            UpdatePath();
            UpdateGroupName();
        }

        private void OnTypeChanged(object sender, EventArgs e)
        {
            UpdateImageSource();
        }

        /// <summary>
        /// After the row's own properties are updated, child rows are rebuilt through the
        /// dispatcher.
        /// </summary>
        private void OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            UpdateValueAvailable();
            UpdateImageSource();
            
            UpdateValue();
            UpdateIsReadOnly();

            BeginUpdateComponents();
        }

        private void UpdateComponents()
        {
            UpdateComponents(VariableReference.Value);
        }

        private void BeginUpdateComponents()
        {
            // The queued action reads VariableReference.Value when it runs, not when it is queued,
            // so several queued updates all use the latest value.
            Owner.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateComponents(VariableReference.Value);
            }));
        }

        #endregion
    }
}
