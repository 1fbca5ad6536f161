/*
 * Holds one rollout's restore-credentials choice and its password for the credentials dialog.
 * Whenever Password or RestoreTargetCredentials changes, Toggle is flipped, so anything observing
 * Toggle is notified of either change. ValidatePassword returns an error text only when restore is
 * on and the given value is null or empty, and null otherwise.
 */
using System.CodeDom;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    public class RestoreTargetViewModel : NotifyPropertyChanged
    {
        public string RolloutName { get; }


        public RestoreTargetViewModel(string rolloutName)
        {
            RolloutName = rolloutName;
        }


        private string password;
        private bool restoreTargetCredentials;
        /// <summary>
        /// Carries no meaning of its own; only its change notification matters.
        /// </summary>
        private bool toggle;


        public string Password
        {
            get => password;
            set
            {
                if (value == password)
                {
                    return;
                }

                password = value;
                FirePropertyChanged(() => Password);
                InvalidateValidation();
            }
        }


        public bool RestoreTargetCredentials
        {
            get => restoreTargetCredentials;
            set
            {
                if (restoreTargetCredentials == value)
                {
                    return;
                }

                restoreTargetCredentials = value;
                FirePropertyChanged(() => RestoreTargetCredentials);
                InvalidateValidation();
            }
        }

        public bool Toggle
        {
            get => toggle;
            set
            {
                if (toggle == value)
                {
                    return;
                }

                toggle = value;
                FirePropertyChanged(() => Toggle);
            }
        }


        private void InvalidateValidation()
        {
            // Flipping keeps the value always different from before, so the Toggle setter never
            // takes its early return and always raises PropertyChanged.
            Toggle = !Toggle;
        }

        /// <summary>
        /// Checks the passed value rather than the stored Password, so it can validate input before
        /// it is assigned; a null return means valid.
        /// </summary>
        public string ValidatePassword(string value)
        {
            if (RestoreTargetCredentials && string.IsNullOrEmpty(value))
            {
                return UpdateManager.Properties.Resources
                    .UpdateManager_SessionManagement_InsufficientPassword;
            }

            return null;
        }

    }
}
