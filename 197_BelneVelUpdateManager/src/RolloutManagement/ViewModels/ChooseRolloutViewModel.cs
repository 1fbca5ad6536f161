/*
 * Builds the two lists a rollout chooser binds to: Rollouts holds a create entry followed by one
 * open entry per name from the rollout manager, and Templates holds an empty entry followed by one
 * clone entry per name. Changing a selection, the password or the restore flag runs
 * InvalidateValidation, which flips Toggle and raises its change notice. ValidatePassword returns
 * an error message or null and sets CanOpenRollout as a side effect. ChooseRolloutCommand only
 * raises CloseRequest, so the caller reads SelectedRollout, SelectedTemplate and Options
 * afterwards.
 */
using JetBrains.Annotations;
using BelneVel.Update.ClientUtils.RolloutManagement;
using System;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using CoreUtil.Windows;
    using CoreUtil.Windows.Input;

    using SessionManagement;

    /// <summary>
    /// The rollout selection view model.
    /// </summary>
    [UsedImplicitly]
    public class ChooseRolloutViewModel : NotifyPropertyChanged
    {
        private bool canOpenRollout;

        private RolloutViewModel selectedRollout;

        private RolloutViewModel selectedTemplate;

        private bool toggle;

        /// <summary>
        /// Password and RestoreCredentials read and write this object directly, so entered values
        /// are collected here rather than in fields of this class.
        /// </summary>
        public LoadingOptions Options { get; } = new LoadingOptions();

        public ChooseRolloutViewModel([NotNull] IRolloutManager rolloutManager)
        {
            if (rolloutManager == null)
            {
                throw new ArgumentNullException(nameof(rolloutManager));
            }

            this.Rollouts = new ObservableCollection<RolloutViewModel>();
            this.Templates = new ObservableCollection<RolloutViewModel>();

            // The create entry is added before any names, so it is always at index 0 and is the
            // only entry when the manager returns no names.
            var createNewRolloutViewModel = new RolloutViewModel(Properties.Resources.CreateNewRollout, Action.Create);
            this.Rollouts.Add(createNewRolloutViewModel);

            var emptyRolloutViewModel = new RolloutViewModel(Properties.Resources.EmptyRollout, Action.Create);
            this.Templates.Add(emptyRolloutViewModel);

            foreach (var rolloutName in rolloutManager.GetRolloutNames())
            {
                var rolloutViewModel = new RolloutViewModel(rolloutName, Action.Open);
                this.Rollouts.Add(rolloutViewModel);

                var templateViewModel = new RolloutViewModel(rolloutName, Action.Clone);
                this.Templates.Add(templateViewModel);
            }

            // Flips Toggle once before the selections exist; setting SelectedRollout below flips
            // it again.
            this.InvalidateValidation();

            // Prefers the first existing rollout: with names A and B this picks the open entry A
            // at index 1, and with no names it falls back to the create entry. Because Rollouts
            // always holds the create entry, SelectedRollout is non-null after construction.
            this.SelectedRollout = this.Rollouts.FirstOrDefault(r => r.Action == Action.Open) ?? this.Rollouts.FirstOrDefault();
            this.SelectedTemplate = emptyRolloutViewModel;

            // Can-execute checks only that a rollout is selected; execution raises CloseRequest
            // and does nothing else.
            this.ChooseRolloutCommand = new RelayCommand(
                x =>
                    {
                        this.CloseRequest?.Invoke(this, EventArgs.Empty);
                    },
                o =>
                    {
                        return this.SelectedRollout != null;
                    });
        }

        public event EventHandler CloseRequest;

        public bool CanOpenRollout
        {
            get { return this.canOpenRollout; }
            set
            {
                if (this.canOpenRollout == value)
                {
                    return;
                }

                this.canOpenRollout = value;
                this.FirePropertyChanged(() => this.CanOpenRollout);
            }
        }

        /// <summary>
        /// True when an existing rollout is being opened, or when a clone template is chosen;
        /// creating from the empty template gives false.
        /// </summary>
        public bool CanEnterCredentials => this.SelectedRollout.Action == Action.Open || (this.SelectedTemplate != null && this.SelectedTemplate.Action == Action.Clone);

        /// <summary>
        /// Template choice applies only while the create entry is selected.
        /// </summary>
        public bool CanSelectTemplate => this.SelectedRollout.Action == Action.Create;

        public ICommand ChooseRolloutCommand { get; }

        public bool ContainsCredentials => this.SelectedRollout != null;

        public string Password
        {
            get { return this.Options.Password; }
            set
            {
                if (value == this.Options.Password)
                {
                    return;
                }

                this.Options.Password = value;
                this.FirePropertyChanged(() => this.Password);
                this.InvalidateValidation();
            }
        }

        public bool RestoreCredentials
        {
            get { return this.Options.RestoreUserCredentials; }
            set
            {
                if (value == this.Options.RestoreUserCredentials)
                {
                    return;
                }

                this.Options.RestoreUserCredentials = value;
                this.FirePropertyChanged(() => this.RestoreCredentials);
                this.InvalidateValidation();
            }
        }

        public ObservableCollection<RolloutViewModel> Rollouts { get; }

        public RolloutViewModel SelectedRollout
        {
            get { return this.selectedRollout; }
            set
            {
                // RolloutViewModel does not override Equals, so this compares references and two
                // entries with the same title count as different.
                if (Equals(value, this.selectedRollout))
                {
                    return;
                }

                this.selectedRollout = value;
                this.InvalidateValidation();
                // The computed properties below read the selections, so they are announced
                // together with the selection itself.
                this.FirePropertyChanged(nameof(this.SelectedRollout));
                this.FirePropertyChanged(nameof(this.CanEnterCredentials));
                this.FirePropertyChanged(nameof(this.CanSelectTemplate));
                this.FirePropertyChanged(nameof(this.ContainsCredentials));
            }
        }

        public RolloutViewModel SelectedTemplate
        {
            get { return this.selectedTemplate; }
            set
            {
                if (Equals(value, this.selectedTemplate))
                {
                    return;
                }

                this.selectedTemplate = value;
                this.InvalidateValidation();
                this.FirePropertyChanged(nameof(this.SelectedTemplate));
                this.FirePropertyChanged(nameof(this.CanEnterCredentials));
                this.FirePropertyChanged(nameof(this.CanSelectTemplate));
                this.FirePropertyChanged(nameof(this.ContainsCredentials));
            }
        }

        public ObservableCollection<RolloutViewModel> Templates { get; }

        /// <summary>
        /// Its value carries no meaning; only the flip and its change notice matter.
        /// </summary>
        public bool Toggle
        {
            get { return this.toggle; }
            set
            {
                if (this.toggle == value)
                {
                    return;
                }

                this.toggle = value;
                this.FirePropertyChanged(() => this.Toggle);
            }
        }

        /// <summary>
        /// Checks the passed value, not Options.Password. With an open entry selected,
        /// RestoreCredentials true and value "", CanOpenRollout becomes false and the message is
        /// returned; with value "x" it becomes true and null is returned. When credentials do not
        /// apply or restore is off, any value passes.
        /// </summary>
        public string ValidatePassword(string value)
        {
            if (this.CanEnterCredentials && this.RestoreCredentials && string.IsNullOrEmpty(value))
            {
                this.CanOpenRollout = false;
                return Properties.Resources.UpdateManager_SessionManagement_InsufficientPassword;
            }

            this.CanOpenRollout = true;
            return null;
        }

        private void InvalidateValidation()
        {
            this.Toggle = !this.Toggle;
        }
    }

    /// <summary>
    /// Pairs a display title with the action the chooser takes for it; the title must be non-null
    /// at construction, while Action, Description and Title stay settable afterwards.
    /// </summary>
    public class RolloutViewModel
    {
        public RolloutViewModel(string title, Action action)
        {
            this.Action = action;
            this.Title = title ?? throw new ArgumentNullException(nameof(title));
        }

        public Action Action { get; set; }

        public string Description { get; set; }

        public string Title { get; set; }
    }
}
