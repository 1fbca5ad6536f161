using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ComponentModel;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Security;
using JetBrains.Annotations;
using BelneVel.Common.WorkVisual;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Security;
using BelneVel.CoreUtil.CredentialsManagement;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.OnlineServicesFacade;
using Syritia.Components;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.CredentialsProvider
{
    /// <summary>
    /// Provides the <see cref="NetworkCredential"/>s of a known device.
    /// </summary>
    public class NetworkCredentialsProvider : ICredentialProvider
    {
        /// <summary>
        /// Prefix to use for the credential's target name.
        /// </summary>
        internal const string CredentialsStoragePrefix = "WoVCredentials_";

        private readonly IDictionary<string, NetworkCredential> cache = new Dictionary<string, NetworkCredential>(20);
        private readonly IDictionary<string, bool> confirmed = new Dictionary<string, bool>(20);
        private readonly ISyritiaComponentFramework componentFramework;

        private readonly IDefaultCredentialProvider defaultCredentialProvider;
        private readonly IDialogManager dialogManager;
        private readonly int maxCredentialCount = 500;
        private readonly ISynchronizeInvoke synchronizeInvoke;
        private readonly IDictionary<string, bool> toPersistCredentials = new Dictionary<string, bool>(20);
        private readonly IDictionary<string, bool> userEntered = new Dictionary<string, bool>(20);

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkCredentialsProvider"/> class.
        /// </summary>
        /// <param name="dialogManager">The dialog manager</param>
        /// <param name="synchronizeInvoke">The invoker to synchronize blocking execution of dialog</param>
        /// <param name="componentFramework">Checks if the application environment is interactive</param>
        /// <param name="defaultCredentialProvider">Provides default credentials for a controller</param>
        public NetworkCredentialsProvider(IDialogManager dialogManager, ISynchronizeInvoke synchronizeInvoke,
            ISyritiaComponentFramework componentFramework, IDefaultCredentialProvider defaultCredentialProvider) 
        {
            this.dialogManager = dialogManager;
            this.synchronizeInvoke = synchronizeInvoke;
            this.componentFramework = componentFramework;
            this.defaultCredentialProvider = defaultCredentialProvider;

            // A missing or non-numeric setting keeps the default of 500.
            if (int.TryParse(
                ConfigurationManager.AppSettings["MaxCredentialCount"],
                out var count))
            {
                this.maxCredentialCount = count;
            }
        }

        /// <summary>
        /// No dialog manager or component framework is given, so the provider is not interactive.
        /// GetCredentials throws NoCredentialsAvailableException when memory, store and defaults
        /// yield nothing.
        /// </summary>
        public NetworkCredentialsProvider(IDefaultCredentialProvider defaultCredentialProvider)
            : this(null, null, null, defaultCredentialProvider)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkCredentialsProvider" /> class.
        /// </summary>
        /// <param name="target">Target for which to store the given credential</param>
        /// <param name="credential">Credential to be provided</param>
        /// <param name="confirm">Confirms the credentials, i.e. marks them as correct</param>
        /// <param name="defaultCredentialProvider">Provides default credentials for a controller</param>
        internal NetworkCredentialsProvider(DeviceInfo target, NetworkCredential credential, bool confirm, 
            IDefaultCredentialProvider defaultCredentialProvider)
            : this(defaultCredentialProvider)
        {
            var key = GetKey(target);
            // The credential is cached before confirming, because ConfirmCredentials ignores keys
            // that are not in the cache.
            this.cache[key] = credential;

            if (confirm)
            {
                this.ConfirmCredentials(target);
            }
        }

        /// <summary>
        /// Gets the credential type that the <see cref="ICredentialProvider" /> supports.
        /// </summary>
        public MessageCredentialType CredentialType => MessageCredentialType.UserName;

        /// <summary>
        /// Confirms the credentials on a known device as correct.
        /// </summary>
        /// <param name="target">Target for which to confirm the given credential</param>
        public void ConfirmCredentials([NotNull] DeviceInfo target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            var key = GetKey(target);

            // With no cached credential there is nothing to confirm, and the call has no effect.
            if (!this.cache.ContainsKey(key))
            {
                return;
            }

            // confirm that the cached data is correct
            this.confirmed[key] = true;

            // persist the data if needed
            if (!this.IsUserInteractive
                || !this.toPersistCredentials.TryGetValue(key, out var persistFlag)
                || !persistFlag)
            {
                return;
            }

            var credential = this.cache[key];

            var windowsCredentials = new BelneVel.CoreUtil.CredentialsManagement.Credential()
            {
                Target = CredentialsStoragePrefix + key,
                Type = BelneVel.CoreUtil.CredentialsManagement.CredentialType.Generic,
                PersistenceType = PersistenceType.LocalComputer,
                UserName = credential.UserName,
                SecurePassword = credential.SecurePassword,
                Description = "Credentials for accessing controller " + key + " via WorkVisual.",
            };

            windowsCredentials.Save();

            // The store is trimmed after every save so it holds at most maxCredentialCount
            // entries.
            this.ManageCredentialStore();
        }

        /// <summary>
        /// Gets credentials for a certain address.
        /// </summary>
        /// <param name="target">Target for which to get credentails</param>
        /// <returns>Credentials to use</returns>
        public object GetCredentials(DeviceInfo target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            var key = GetKey(target);

            // Only confirmed credentials are served from memory. Unconfirmed cache entries fall
            // through to the store, the defaults and finally the dialog.
            if (this.confirmed.ContainsKey(key) && this.confirmed[key] && this.cache.ContainsKey(key))
            {
                return this.cache[key];
            }

            var storedCredential = this.GetStoredCredential(key);
            if (storedCredential != null)
            {
                return storedCredential;
            }

            if (this.TryDefaultCredentials(target, out var defaultCredentials))
            {
                return defaultCredentials;
            }

            if (!this.IsUserInteractive)
            {
                throw new NoCredentialsAvailableException(target);
            }

            Func<DeviceInfo, string, NetworkCredential> func = this.AskUserForCredentials;

            // When the caller is on another thread, the dialog runs through the invoker. With no
            // invoker it runs on the calling thread.
            return this.synchronizeInvoke == null || !this.synchronizeInvoke.InvokeRequired
                ? func(target, key)
                : this.synchronizeInvoke.Invoke(func, new object[] {target, key});
        }

        /// <summary>
        /// Sets the credentials.
        /// </summary>
        /// <param name="target">Target for which to set credentials</param>
        /// <param name="credentials">Credentials to set</param>
        public void SetCredentials(DeviceInfo target, [NotNull] object credentials)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            var networkCredential = credentials as NetworkCredential;

            if (networkCredential != null)
            {
                var key = GetKey(target);
                this.cache[key] = networkCredential;
                // Confirming right away makes the set credential available from memory to
                // GetCredentials and TryGetCredentials.
                this.ConfirmCredentials(target);
            }
            else
            {
                // Only NetworkCredential instances are accepted.
                throw new ArgumentException(nameof(credentials));
            }
        }

        /// <summary>
        /// Rejects the given credentials.
        /// </summary>
        /// <param name="target">Target for which to reject</param>
        public void RejectCredentials(DeviceInfo target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // remove entries from the local dictionaries
            var key = GetKey(target);
            this.cache.Remove(key);
            this.confirmed.Remove(key);
            // Removing the key lets a credential stored later be loaded again by
            // GetStoredCredential.
            this.userEntered.Remove(key);

            // remove persisted credentials
            var stored = new BelneVel.CoreUtil.CredentialsManagement.Credential()
            {
                Target = CredentialsStoragePrefix + key,
                PersistenceType = PersistenceType.LocalComputer
            };

            // Nothing was persisted for this key, so there is nothing to delete.
            if (!stored.Exists())
            {
                return;
            }

            stored.Delete();
            stored.Dispose();
        }

        /// <summary>
        /// Attempts to get credentials for a certain address.
        /// </summary>
        /// <param name="target">Target for which to get credentials</param>
        /// <param name="credentials">Credentials to use</param>
        /// <returns><c>true</c> if credentials for a certain address could be obtained</returns>
        public bool TryGetCredentials(DeviceInfo target, out object credentials)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            var key = GetKey(target);
            // Unlike GetCredentials, this never reads the store, tries defaults or shows a dialog.
            if (this.confirmed.ContainsKey(key) && this.confirmed[key] && this.cache.ContainsKey(key))
            {
                credentials = this.cache[key];
                return true;
            }

            credentials = null;
            return false;
        }

        private bool IsUserInteractive => this.componentFramework?.UserInteractive ?? false;

        private static string GetKey(DeviceInfo target)
        {
            // The host name of a FullDeviceInfo is preferred, otherwise the Id, falling back to
            // BaseAddress when blank. Lowercasing makes keys that differ only in case share one
            // entry.
            var id = target is FullDeviceInfo info ? info.HostName : target.Id;
            if (string.IsNullOrWhiteSpace(id))
            {
                id = target.BaseAddress;
            }

            return id.ToLowerInvariant();
        }

        private NetworkCredential AskUserForCredentials(DeviceInfo target, string key)
        {
            using (var viewModel = new UserNamePasswordViewModel()
            {
                TargetInfo = Resources.CredentialsForLabel + " " + target.Id + " - (" + target.BaseAddress + ")",
            })
            {
                var userNamePasswordWindow = new UserNamePasswordWindow() {DataContext = viewModel};

                this.dialogManager.ShowDialog(userNamePasswordWindow, Resources.EnterCredentialsTitle);
                var dialogResult = userNamePasswordWindow.DialogResult;
                // A cancelled dialog or a blank user name yields no credential, and nothing is
                // cached.
                if ((dialogResult.GetValueOrDefault() != true) || string.IsNullOrWhiteSpace(viewModel.UserName))
                {
                    // The second argument tells whether the dialog was cancelled, as opposed to
                    // accepted with a blank user name.
                    throw new NoCredentialsAvailableException(target, dialogResult.GetValueOrDefault() != true);
                }

                var networkCredential = new NetworkCredential(viewModel.UserName, viewModel.Password);
                viewModel.Password?.Clear();
                viewModel.Password?.Dispose();

                this.cache[key] = networkCredential;
                // The persist choice only takes effect when ConfirmCredentials is later called for
                // this key.
                this.toPersistCredentials[key] = viewModel.Persist;
                this.userEntered[key] = true;

                return this.cache[key];
            }
        }

        private object GetStoredCredential(string key)
        {
            var storedCredential = new BelneVel.CoreUtil.CredentialsManagement.Credential()
            {
                Target = CredentialsStoragePrefix + key,
                Type = BelneVel.CoreUtil.CredentialsManagement.CredentialType.Generic,
                PersistenceType = PersistenceType.LocalComputer
            };

            if (!storedCredential.Load())
            {
                return null;
            }

            // Only a true entry, written when the credential was typed in the dialog, counts here.
            // The stored entry is then deleted and null returned, so a stored credential is not
            // handed out after one was typed in, until RejectCredentials clears the key.
            if (this.userEntered.TryGetValue(key, out var entered) && entered)
            {
                storedCredential.Delete();
                storedCredential.Dispose();
                return null;
            }

            var credential = new NetworkCredential(storedCredential.UserName, storedCredential.SecurePassword);
            this.cache[key] = credential;
            // False marks the cached value as loaded from the store rather than typed in the
            // dialog. It is not confirmed here, so the memory fast path in GetCredentials does not
            // return it.
            this.userEntered[key] = false;
            return this.cache[key];
        }

        private void ManageCredentialStore()
        {
            // The pattern matches every target written with CredentialsStoragePrefix, so the cap
            // counts the stored credentials of all controllers together.
            using (var store = new CredentialSet("WoVCredentials_*"))
            {
                store.Load();
                // Entries are ordered by LastWriteTime, oldest first, so the entries taken below
                // are the least recently written ones.
                var descending = store.OrderBy(x => x.LastWriteTime).ToList();
                // This is the number of entries over the cap. For example, 503 stored entries with
                // a cap of 500 gives 3, and the 3 oldest are deleted. Zero or less means the store
                // is within the cap.
                var remainingCount = descending.Count - this.maxCredentialCount;

                if (remainingCount <= 0)
                {
                    return;
                }

                descending.Take(remainingCount).ForEach(x =>
                {
                    x.Delete();
                    x.Dispose();
                });
            }
        }

        private bool TryDefaultCredentials(DeviceInfo target, out object networkCredential)
        {
            networkCredential = null;

            var credentials = this.defaultCredentialProvider?.GetNetworkCredentials();

            if (credentials == null || string.IsNullOrEmpty(credentials.UserName))
            {
                return false;
            }

            using (var settingsService = new SettingsFacade(target,
                new SimpleCredentialProvider(target, credentials)))
            {
                try
                {
                    // an empty settings update checks whether the credentials are accepted
                    settingsService.Set(new Dictionary<string, string>());
                    // Default credentials are returned without being cached or confirmed, so they
                    // are tried again on the next call.
                    networkCredential = credentials;
                    return true;
                }
                catch (OnlineServiceFaultException exception)
                {
                    // Only a security fault whose inner fault code is InvalidCredentials counts as
                    // rejected defaults. Any other failure propagates to the caller.
                    if (exception.InnerException is MessageSecurityException)
                    {
                        if (exception.InnerException.InnerException is FaultException faultException &&
                            SecurityFaultCodes.AreEqual(
                                faultException.Code, SecurityFaultCodes.InvalidCredentials))
                        {
                            return false;
                        }
                    }

                    throw;
                }
            }
        }
    }
}
