/*
 * Keeps per-property validation errors for WPF binding and stores, for each invalid property, a
 * fallback value that it can later be rolled back to. A derived class passes each validation
 * result to CheckValidationResult. An invalid result stores one error message and records the
 * result's FallbackValue in a PropertyStateRecorder. A valid result clears both.
 * RestoreValidValues writes every recorded fallback back onto the object through the recorder and
 * then clears the errors. Each add or remove raises ErrorsChanged for that property and a change
 * notification for HasErrors.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using Caliburn.Micro;

using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.UI
{
    public class InputErrorAware : PropertyChangedBase, INotifyDataErrorInfo
    {
        #region Constructors

        /// <summary>
        /// Protected, so only subclasses can be built. The recorder is given this instance as its
        /// owner, so restores write to the subclass's own properties by name.
        /// </summary>
        protected InputErrorAware()
        {
            this.lastValidPropertyStates = new PropertyStateRecorder(this);
        }

        #endregion

        #region INotifyDataErrorInfo

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors
        {
            get
            {
                // Entries whose list is null or empty don't count as errors.
                return this.validationErrors.Any(propErrors => propErrors.Value != null && propErrors.Value.Count > 0);
            }
        }

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // A null name asks for object-level errors, which are never stored, so it always gets
            // the empty sequence.
            if (propertyName != null && this.validationErrors.ContainsKey(propertyName)
                && this.validationErrors[propertyName] != null && this.validationErrors[propertyName].Count > 0)
            {
                // ToList hands the binding engine a separate list rather than the stored one.
                return this.validationErrors[propertyName].ToList();
            }
            return Enumerable.Empty<string>();
        }

        #endregion

        #region Methods

        protected void CheckValidationResult<T>(string propertyName, IValidationResult<T> validationResult)
        {
            if (validationResult == null)
            {
                // A missing result is treated as a caller error rather than as valid or invalid.
                throw new ArgumentNullException("validationResult", "Validation result must not be null in case of fulfilled validation.");
            }
            if (validationResult.IsValid)
            {
                RemoveError(propertyName);
            }
            else
            {
                AddError(propertyName, validationResult);
            }
        }

        protected void RestoreValidValues()
        {
            // The keys are copied first because RemoveError deletes entries during the loop, and
            // enumerating Keys directly while removing would throw.
            var propertyNames = this.validationErrors.Keys.ToList();
            for (int idx = 0; idx < propertyNames.Count; idx++)
            {
                var propertyName = propertyNames[idx];
                // Restore must come before RemoveError, because RemoveError discards the recorded
                // fallback. Properties with an error but no recorded state are skipped by the
                // recorder.
                this.lastValidPropertyStates.RestoreState(propertyName);
                this.RemoveError(propertyName);
            }
        }

        private void AddError<T>(string propertyName, IValidationResult<T> validationResult)
        {
            // A second failure on the same property overwrites the earlier fallback, so the latest
            // one wins.
            this.lastValidPropertyStates.RecordState(propertyName, validationResult.FallbackValue);

            // The list is replaced rather than appended to, so a property carries at most one
            // message at a time.
            this.validationErrors[propertyName] = new System.Collections.Generic.List<string> { validationResult.ErrorMessage };

            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            // HasErrors is computed rather than stored, so bindings only see the change through
            // this explicit notification.
            this.NotifyOfPropertyChange(() => HasErrors);
        }

        private void RemoveError(string propertyName)
        {
            if (this.validationErrors.ContainsKey(propertyName))
            {
                this.validationErrors.Remove(propertyName);
            }
            // The fallback is dropped as well, so that a later RestoreValidValues cannot revert a
            // value that has since become valid.
            this.lastValidPropertyStates.RemoveState(propertyName);

            // Raised even when no error existed for the name, so the view re-queries regardless.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            this.NotifyOfPropertyChange(() => this.HasErrors);
        }

        #endregion

        #region Fields

        private readonly PropertyStateRecorder lastValidPropertyStates;

        /// <summary>
        /// Keyed by property name. A key is present only while that property is invalid.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> validationErrors =
            new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();

        #endregion
    }
}
