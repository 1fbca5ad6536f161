/*
 * Keeps credentials in one process-wide dictionary, guarded by a lock and keyed by type plus
 * target, with case ignored. Save stores a detached copy of the current object, Load copies a
 * stored entry back into it, and LoadAll returns fresh copies. Callers therefore never share an
 * instance or its SecureString with the store. Load, Exists and Delete only find an entry when
 * both Type and Target match what was saved.
 */
namespace BelneVel.CoreUtil.CredentialsManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;

    /// <summary>
    /// A credential kept under its <see cref="Target"/> name. The operating system's credential store cannot be
    /// reached here, so entries are kept in this process only: what was saved can be loaded until the process ends,
    /// anything else is not found.
    /// </summary>
    public class Credential : IDisposable
    {
        private static readonly Dictionary<string, Credential> Store = new Dictionary<string, Credential>(StringComparer.OrdinalIgnoreCase);

        public string Target { get; set; }

        public CredentialType Type { get; set; }

        public PersistenceType PersistenceType { get; set; }

        public string UserName { get; set; }

        public SecureString SecurePassword { get; set; }

        public string Description { get; set; }

        public DateTime LastWriteTime { get; private set; }

        public bool Save()
        {
            if (string.IsNullOrEmpty(this.Target))
            {
                return false;
            }

            lock (Store)
            {
                this.LastWriteTime = DateTime.Now;
                // The write time is stamped before copying, so the stored entry and this object
                // carry the same time. Saving again under the same key replaces the entry.
                Store[this.Key] = new Credential { Target = this.Target }.CopyFrom(this);
            }

            return true;
        }

        public bool Load()
        {
            lock (Store)
            {
                // A null Target finds nothing. Type is part of the key, so a wrong Type misses the
                // entry even when the target matches.
                if (this.Target == null || !Store.TryGetValue(this.Key, out var stored))
                {
                    return false;
                }

                this.CopyFrom(stored);
                return true;
            }
        }

        public bool Exists()
        {
            lock (Store)
            {
                return this.Target != null && Store.ContainsKey(this.Key);
            }
        }

        public bool Delete()
        {
            lock (Store)
            {
                return this.Target != null && Store.Remove(this.Key);
            }
        }

        public void Dispose()
        {
            this.SecurePassword = null;
        }

        internal static List<Credential> LoadAll(Func<string, bool> targetFilter)
        {
            lock (Store)
            {
                // targetFilter gets each stored target and runs while the lock is held.
                return Store.Values.Where(c => targetFilter(c.Target)).Select(c => new Credential { Target = c.Target }.CopyFrom(c)).ToList();
            }
        }

        /// <summary>
        /// A type printing as T with target "Srv" gives "T|Srv"; the dictionary comparer ignores
        /// case in both parts.
        /// </summary>
        private string Key => this.Type + "|" + this.Target;

        private Credential CopyFrom(Credential other)
        {
            this.Type = other.Type;
            this.PersistenceType = other.PersistenceType;
            this.UserName = other.UserName;
            // Each side gets its own SecureString copy, so clearing one object's password leaves
            // the other's untouched.
            this.SecurePassword = other.SecurePassword?.Copy();
            this.Description = other.Description;
            this.LastWriteTime = other.LastWriteTime;
            return this;
        }
    }
}
