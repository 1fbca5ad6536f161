/*
 * Stores each rollout as two XML files in a folder named after it and rebuilds rollouts from them.
 * With a password, an EncryptionHandler encrypts the target and download user names and passwords,
 * plus a check value made from the rollout id, and ContainsCredentials is written true. Without a
 * password, no secret is written. Load reads the settings with defaults, restores credentials only
 * when a password is given and the flag is set, and verifies the password before decrypting.
 * GetDirectory maps names to folders the same way for every operation, so Save, Load and Delete
 * meet in one folder.
 */
namespace BelneVel.UpdateManager.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Xml.Linq;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using Update.ClientUtils;
    using Update.ClientUtils.RolloutManagement;
    using Update.Core;
    using Update.Core.Credentials;

    /// <summary>
    /// Keeps each rollout in a folder of its name below the rollout folder: the info file
    /// (<see cref="RolloutDirectory.InfoFileName"/>, read by the rollout lists too) with the settings, and the
    /// targets file (<see cref="RolloutDirectory.TargetsFileName"/>) with each target's jobs and states.
    /// User names and passwords of targets and download credentials are written only encrypted with the
    /// password of the options; without a password they are left out.
    /// </summary>
    public class FolderRolloutPersistence : IRolloutPersistence
    {
        /// <summary>
        /// Root folder holding one subfolder per rollout. It may be missing: GetNames and Load then
        /// find nothing, and Save creates it.
        /// </summary>
        private readonly string rolloutPath;

        public FolderRolloutPersistence([NotNull] string rolloutPath)
        {
            this.rolloutPath = rolloutPath ?? throw new ArgumentNullException(nameof(rolloutPath));
        }

        public IEnumerable<string> GetNames()
        {
            // A missing root gives no names rather than an exception.
            if (!Directory.Exists(rolloutPath))
            {
                return new string[0];
            }

            var names = new List<string>();
            foreach (var directory in Directory.GetDirectories(rolloutPath))
            {
                var infoFile = Path.Combine(directory, RolloutDirectory.InfoFileName);
                // Folders without an info file are not treated as rollouts and are skipped.
                if (!File.Exists(infoFile))
                {
                    continue;
                }

                var name = XDocument.Load(infoFile).Root?.GetElementValue<string>("Name");
                // The stored name is preferred over the folder name, because GetDirectory may have
                // replaced characters. Example: a rollout named "A/B" lives in folder "A_B" and is
                // listed as "A/B". A missing or empty name falls back to the folder name.
                names.Add(string.IsNullOrEmpty(name) ? Path.GetFileName(directory) : name);
            }

            return names;
        }

        public RolloutData Load(string name)
        {
            // Uses the default options, so whether credentials come back depends on the password
            // those options carry.
            return Load(name, Options.GetDefault());
        }

        /// <summary>
        /// Returns null for a rollout that is not stored. Credentials are restored only with the password
        /// they were saved with; another password throws <see cref="InvalidPasswordException"/>.
        /// </summary>
        public RolloutData Load(string name, Options options)
        {
            // Uses the same name-to-folder mapping as Save, so names with characters invalid in
            // file names still find their folder.
            var directory = GetDirectory(name);
            var infoFile = Path.Combine(directory, RolloutDirectory.InfoFileName);
            if (!File.Exists(infoFile))
            {
                return null;
            }

            // Null options or an empty password leave the handler null. Settings and targets still
            // load, but no credential is restored. A using statement over null disposes nothing.
            var password = options?.Password;
            using (var encryptionHandler = string.IsNullOrEmpty(password) ? null : new EncryptionHandler(password))
            {
                var info = XDocument.Load(infoFile).Root ?? throw new InvalidDataException($"The rollout info file {infoFile} is empty.");
                // Missing elements take defaults: 10 parallel jobs, 3 parallel uploads and
                // automatic package provision.
                var settings = new RolloutSettings
                {
                    MaximumDegreeOfParallelism = info.GetElementValue("MaximumDegreeOfParallelism", 10),
                    MaximumParallelUploads = info.GetElementValue("MaximumParallelUploads", 3),
                    PackageProvisioningMethod = info.GetElementValue("PackageProvision", PackageProvisionMethod.Automatic),
                };

                var containsCredentials = info.GetElementValue("ContainsCredentials", false);
                // Both conditions are needed. A password without the flag means the rollout was
                // saved without secrets. The flag without a password leaves the secrets
                // unreadable, so they are skipped.
                if (encryptionHandler != null && containsCredentials)
                {
                    // The password is checked before it goes into the settings or decrypts any
                    // credential.
                    CheckPassword(info, encryptionHandler);
                    settings.Password = password;
                    settings.DownloadCredentials = info.Elements("DownloadCredential")
                        .Select(c => (ICredential)new Credential(
                            c.GetAttributeValue<string>("Type"),
                            c.GetAttributeValue<string>("BaseUrl"),
                            Decrypt(c.GetElementValue<string>("UserName"), encryptionHandler),
                            Decrypt(c.GetElementValue<string>("Password"), encryptionHandler)))
                        .ToList();
                }

                var data = new RolloutData
                {
                    Id = info.GetElementValue<string>("Id"),
                    Name = info.GetElementValue<string>("Name") ?? name,
                    InstructionFile = info.GetElementValue<string>("InstructionFile"),
                    State = info.GetElementValue("State", RolloutState.Ready),
                    Settings = settings
                };

                var targetsFile = Path.Combine(directory, RolloutDirectory.TargetsFileName);
                if (File.Exists(targetsFile))
                {
                    // Descendants finds Target elements at any depth below the root.
                    foreach (var target in XDocument.Load(targetsFile).Descendants("Target"))
                    {
                        // Target secrets are decrypted only when the flag says they were written.
                        // Otherwise targets load without user name and password.
                        data.Targets.Add(LoadTarget(target, containsCredentials ? encryptionHandler : null));
                    }
                }

                return data;
            }
        }

        public void Save(IRollout rollout)
        {
            Save(rollout, Options.GetDefault());
        }

        public void Save(IRollout rollout, Options options)
        {
            if (rollout == null)
            {
                throw new ArgumentNullException(nameof(rollout));
            }

            // Directory.CreateDirectory does nothing for an existing folder and also creates the
            // root folder. Saving again therefore overwrites both files in place.
            var directory = GetDirectory(rollout.Name);
            Directory.CreateDirectory(directory);

            var password = options?.Password;
            using (var encryptionHandler = string.IsNullOrEmpty(password) ? null : new EncryptionHandler(password))
            {
                // These element names are the ones Load, GetNames and the rollout lists read, so a
                // rename must be made on both sides. ContainsCredentials records whether a handler
                // was present.
                var info = new XElement("Rollout",
                    new XElement("Id", rollout.Id),
                    new XElement("Name", rollout.Name),
                    new XElement("InstructionFile", rollout.InstructionFile),
                    new XElement("State", rollout.State),
                    new XElement("ContainsCredentials", encryptionHandler != null),
                    new XElement("PackageProvision", rollout.Settings.PackageProvisioningMethod),
                    new XElement("MaximumDegreeOfParallelism", rollout.Settings.MaximumDegreeOfParallelism),
                    new XElement("MaximumParallelUploads", rollout.Settings.MaximumParallelUploads));

                if (encryptionHandler != null)
                {
                    // A known text encrypted with the password tells a wrong password on loading.
                    info.Add(new XElement("PasswordCheck", encryptionHandler.Encrypt(rollout.Id)));
                    // A null credential list is written as no credentials.
                    foreach (var credential in rollout.Settings.DownloadCredentials ?? Enumerable.Empty<ICredential>())
                    {
                        // A missing authentication type is written as basic authentication and a
                        // missing base URL as empty. Null user names and passwords are encrypted
                        // as empty strings.
                        info.Add(new XElement("DownloadCredential",
                            new XAttribute("Type", credential.AuthenticationType ?? AuthenticationTypes.BasicAuthentication),
                            new XAttribute("BaseUrl", credential.BaseUrl ?? string.Empty),
                            new XElement("UserName", encryptionHandler.Encrypt(credential.UserName ?? string.Empty)),
                            new XElement("Password", encryptionHandler.Encrypt(credential.Password ?? string.Empty))));
                    }
                }

                new XDocument(info).Save(Path.Combine(directory, RolloutDirectory.InfoFileName));

                // Targets use the same handler as the info file, so its ContainsCredentials flag
                // covers their secrets too. A null handler writes none.
                var targets = new XElement("Targets", rollout.GetTargets().Select(t => SaveTarget(t, encryptionHandler)));
                new XDocument(targets).Save(Path.Combine(directory, RolloutDirectory.TargetsFileName));
            }
        }

        public void Delete(IRollout rollout)
        {
            // Deletes by the rollout's name, mapped to its folder.
            Delete(rollout.Name);
        }

        public void Delete(string name)
        {
            var directory = GetDirectory(name);
            // Deleting a rollout that is not stored does nothing. The recursive delete removes the
            // folder with every file in it.
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// Decrypts the stored check value and compares it with the stored id. A rollout saved
        /// without a check value is accepted without a check.
        /// </summary>
        private static void CheckPassword(XElement info, EncryptionHandler encryptionHandler)
        {
            var check = info.GetElementValue<string>("PasswordCheck");
            if (string.IsNullOrEmpty(check))
            {
                return;
            }

            // Example: a rollout saved with id "r1" under password P decrypts its check to "r1"
            // only with P. With another password, either the text differs or decryption raises a
            // CryptographicException, and both end in InvalidPasswordException.
            if (Decrypt(check, encryptionHandler) != info.GetElementValue<string>("Id"))
            {
                throw new InvalidPasswordException("The password does not open the rollout's credentials.");
            }
        }

        private static string Decrypt(string text, EncryptionHandler encryptionHandler)
        {
            // Missing or empty elements pass through unchanged, so a secret that was not written
            // loads as null.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            try
            {
                return encryptionHandler.Decrypt(text);
            }
            catch (CryptographicException ex)
            {
                // The cryptographic failure is kept as the inner exception.
                throw new InvalidPasswordException("The password does not open the rollout's credentials.", ex);
            }
        }

        /// <summary>
        /// Rebuilds one target from its element. The handler is null when target secrets must not
        /// be read.
        /// </summary>
        private static RolloutTargetData LoadTarget(XElement element, EncryptionHandler encryptionHandler)
        {
            var connectionInfo = new TargetConnectionInfo(element.GetElementValue<string>("Address"));
            var serverName = element.GetElementValue<string>("ServerName");
            // The server name is set only when stored, so the connection info keeps its own value
            // otherwise.
            if (!string.IsNullOrEmpty(serverName))
            {
                connectionInfo.ServerName = serverName;
            }

            if (encryptionHandler != null)
            {
                connectionInfo.Username = Decrypt(element.GetElementValue<string>("UserName"), encryptionHandler);
                connectionInfo.Password = Decrypt(element.GetElementValue<string>("Password"), encryptionHandler);
            }

            // LastJobState is parsed with Enum.Parse, which is case-sensitive here, so an unknown
            // name throws and a missing one gives null. ErrorState and ScheduleState default to
            // None.
            var lastJobState = element.GetElementValue<string>("LastJobState");
            return new RolloutTargetData
            {
                ConnectionInfo = connectionInfo,
                JobIds = element.Elements("Job").Select(j => j.Value).ToList(),
                LastJobState = string.IsNullOrEmpty(lastJobState) ? null : (UpdateJobState)Enum.Parse(typeof(UpdateJobState), lastJobState),
                ErrorState = element.GetElementValue("ErrorState", ErrorState.None),
                ScheduleState = element.GetElementValue("ScheduleState", ScheduleState.None)
            };
        }

        /// <summary>
        /// Mirror of LoadTarget: optional elements are left out when empty, and the Job elements
        /// hold only the keys of the target's jobs.
        /// </summary>
        private static XElement SaveTarget(IRolloutTarget target, EncryptionHandler encryptionHandler)
        {
            var info = target.ConnectionInfo;
            var element = new XElement("Target", new XElement("Address", info.Address));
            if (!string.IsNullOrEmpty(info.ServerName))
            {
                element.Add(new XElement("ServerName", info.ServerName));
            }

            if (encryptionHandler != null)
            {
                // An empty user name or password is not written, so loading gives null for it.
                if (!string.IsNullOrEmpty(info.Username))
                {
                    element.Add(new XElement("UserName", encryptionHandler.Encrypt(info.Username)));
                }

                if (!string.IsNullOrEmpty(info.Password))
                {
                    element.Add(new XElement("Password", encryptionHandler.Encrypt(info.Password)));
                }
            }

            // Only the job ids are stored; LoadTarget reads them back into JobIds.
            foreach (var jobId in target.Jobs.Keys)
            {
                element.Add(new XElement("Job", jobId));
            }

            if (target.LastJobState.HasValue)
            {
                element.Add(new XElement("LastJobState", target.LastJobState.Value));
            }

            element.Add(new XElement("ErrorState", target.ErrorState), new XElement("ScheduleState", target.ScheduleState));
            return element;
        }

        private string GetDirectory(string name)
        {
            // Replaces each character invalid in file names with '_'. Example: "Line/2" becomes
            // folder "Line_2". A null name maps to the root folder itself.
            var safeName = string.Concat((name ?? string.Empty).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            return Path.Combine(rolloutPath, safeName);
        }
    }
}
