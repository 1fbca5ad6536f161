using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BelneVel.Common.ViewModel;
using BelneVel.Controls.Wizard.Contracts;

namespace BelneVel.Inspection.VersionIndependent.WizardCommon.ViewModels
{
    /// <summary>
    /// Base of the pages of the inspection wizards: the wizard the page belongs to, navigation
    /// that is open while the page holds no validation errors, and the page's validation errors.
    /// </summary>
    public abstract class PageViewModelBase : PropertyChangedNotifier, IWizardPageViewModel, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        protected PageViewModelBase(IWizard wizard)
        {
            Wizard = wizard;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IWizard Wizard { get; private set; }

        /// <summary>
        /// Closes the wizard from this page.
        /// </summary>
        public ICommand CloseCommand { get; set; }

        public virtual string DisplayName => GetType().Name.Replace("ViewModel", string.Empty);

        public virtual bool CanDoNext => !HasErrors;

        public virtual bool CanDoPrevious => true;

        public virtual bool CanFinish => !HasErrors;

        public virtual bool CanDoCancel => true;

        public bool IsCurrentPage => Wizard != null && ReferenceEquals(Wizard.CurrentPage, this);

        public bool HasErrors => errors.Count > 0;

        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return errors.Values.SelectMany(e => e).ToList();
            }

            return errors.TryGetValue(propertyName, out var propertyErrors) ? propertyErrors : Enumerable.Empty<string>();
        }

        public virtual bool Next() => CanDoNext;

        public virtual bool Previous() => CanDoPrevious;

        public virtual bool Finish() => CanFinish;

        public virtual void OnActivate()
        {
        }

        public virtual void OnCancel()
        {
        }

        public virtual void OnLeave()
        {
        }

        /// <summary>
        /// Checks <paramref name="rule"/> for <paramref name="propertyName"/>: a broken rule records
        /// <paramref name="message"/> as the property's error, a kept one clears it.
        /// </summary>
        /// <returns>Whether the rule is kept.</returns>
        protected bool Validate(Func<bool> rule, string message, string propertyName)
        {
            bool isValid = rule();
            bool changed;
            if (isValid)
            {
                changed = errors.Remove(propertyName);
            }
            else
            {
                changed = !errors.ContainsKey(propertyName) || !errors[propertyName].Contains(message);
                errors[propertyName] = new List<string> { message };
            }

            if (changed)
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
                FirePropertyChanged(nameof(HasErrors));
            }

            return isValid;
        }
    }
}
