/*
 * Stores, loads and deletes one entry in a credentials store, keyed by the provider's name. The
 * factory only validates the name and builds a provider, and each provider keeps nothing but that
 * name. Each operation builds its own Credential with the same target, type and persistence, uses
 * it once and disposes it. Passwords go in as plain strings and are copied into a read-only
 * SecureString before saving. They come back, together with the user name, inside a
 * NetworkCredential.
 */
using System;
using System.Net;
using System.Security;
using BelneVel.CoreUtil.CredentialsManagement;
using BelneVel.CoreUtil.ExtensionMethods;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class CredentialsProviderFactory : ICredentialsProviderFactory
    {
        /// <summary>
        /// Null, empty and whitespace names are rejected here, before any provider exists.
        /// </summary>
        public ICredentialsProvider Create([NotNull]string credentialsProviderName)
        {
            if (string.IsNullOrWhiteSpace(credentialsProviderName))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(credentialsProviderName));

            return new CredentialsProvider(credentialsProviderName);
        }
    }

    public class CredentialsProvider : ICredentialsProvider
    {
        /// <summary>
        /// Every Credential built in this class uses these two values, so save, load and delete all
        /// describe the entry the same way.
        /// </summary>
        private const CredentialType CredentialType = BelneVel.CoreUtil.CredentialsManagement.CredentialType.Generic;
        private const PersistenceType PersistenceType = BelneVel.CoreUtil.CredentialsManagement.PersistenceType.LocalMachine;

        public string Name { get; }

        public CredentialsProvider([NotNull]string credentialName)
        {
            if (string.IsNullOrWhiteSpace(credentialName))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(credentialName));

            Name = credentialName;
        }

        /// <inheritdoc />
        public ICredentials GetCredentials()
        {
            // Returns null, not an exception, when no entry with this name can be loaded, so
            // callers must check the result.
            return GetCredentialsPrivate(Name);
        }

        /// <inheritdoc />
        public bool SaveCredentials(string userName, string passWord)
        {
            // The user name may not be whitespace only, but the password check below only rejects
            // null or empty, so a password made of spaces is accepted.
            if (string.IsNullOrWhiteSpace(userName))
                throw new ArgumentException("Value cannot be null, empty or whitespace.", nameof(userName));

            if (string.IsNullOrEmpty(passWord))
                throw new ArgumentException("Value cannot be null or empty.", nameof(passWord));

            return SaveCredentialsPrivate(Name, userName, passWord);
        }

        /// <inheritdoc />
        public bool RemoveCredentials()
        {
            var credential = new Credential { Target = Name, PersistenceType = PersistenceType, Type = CredentialType};
            using (credential)
            {
                // The bool from Delete is returned unchanged, and the Credential is disposed
                // afterwards.
                return credential.Delete();
            }
        }

        private static ICredentials GetCredentialsPrivate(string credentialName)
        {
            if (string.IsNullOrWhiteSpace(credentialName))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(credentialName));

            var credential = new Credential { Target = credentialName, PersistenceType = PersistenceType, Type = CredentialType };
            using (credential)
            {
                // A failed Load yields null; otherwise the loaded user name and secure password
                // are wrapped in a NetworkCredential before the Credential is disposed.
                return credential.Load() == false 
                    ? null 
                    : new NetworkCredential(credential.UserName, credential.SecurePassword);
            }
        }

        private static bool SaveCredentialsPrivate(string credentialName, string userName, string passWord)
        {
            // The SecureString is disposed when this block ends, after Save has returned.
            using (var securePassword = new SecureString())
            {
                // Copies the password one character at a time; MakeReadOnly then prevents any
                // further change before the string is handed over.
                passWord.ForEach(securePassword.AppendChar);
                securePassword.MakeReadOnly();

                var credential = new Credential { Target = credentialName, UserName = userName, SecurePassword = securePassword, PersistenceType = PersistenceType, Type = CredentialType};
                using (credential)
                {
                    return credential.Save();
                }
            }
        }
    }
}
