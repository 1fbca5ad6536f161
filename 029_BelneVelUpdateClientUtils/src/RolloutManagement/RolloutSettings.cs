/*
 * Holds a rollout's tunable options as bindable properties. Every setter goes through Set, which
 * ignores a value equal to the current one and otherwise stores it and raises PropertyChanged with
 * the property's name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelneVel.Update.Core.Credentials;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// How a rollout runs: parallel targets and uploads, how packages reach the targets, download
    /// credentials and the password that protects the stored rollout.
    /// </summary>
    public class RolloutSettings : INotifyPropertyChanged
    {
        private IEnumerable<ICredential> downloadCredentials;
        /// <summary>
        /// Defaults: up to 10 targets handled at once and 3 uploads at once, with provisioning left
        /// to Automatic. Credentials and password start as null.
        /// </summary>
        private int maximumDegreeOfParallelism = 10;
        private int maximumParallelUploads = 3;
        private PackageProvisionMethod packageProvisioningMethod = PackageProvisionMethod.Automatic;
        private string password;

        public event PropertyChangedEventHandler PropertyChanged;

        public int MaximumDegreeOfParallelism
        {
            get { return maximumDegreeOfParallelism; }
            set { Set(ref maximumDegreeOfParallelism, value); }
        }

        public int MaximumParallelUploads
        {
            get { return maximumParallelUploads; }
            set { Set(ref maximumParallelUploads, value); }
        }

        public PackageProvisionMethod PackageProvisioningMethod
        {
            get { return packageProvisioningMethod; }
            set { Set(ref packageProvisioningMethod, value); }
        }

        public IEnumerable<ICredential> DownloadCredentials
        {
            get { return downloadCredentials; }
            set { Set(ref downloadCredentials, value); }
        }

        public string Password
        {
            get { return password; }
            set { Set(ref password, value); }
        }

        /// <summary>
        /// Returns a new instance on every call, so changes to one settings object never reach the
        /// defaults handed to others.
        /// </summary>
        public static RolloutSettings GetDefault() => new RolloutSettings();

        /// <summary>
        /// CallerMemberName fills propertyName with the name of the calling property, for example
        /// "MaximumParallelUploads".
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality. For the credential sequence this is the object's
            // own Equals, so assigning a different list with the same items still counts as a
            // change unless the list's type overrides Equals.
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
