/*
 * Checks and sets the local machine registry keys that switch off the strong-name signature check
 * for each given public key token. Check reports every token that lacks its key in at least one
 * registry view, and Solve creates the keys in every view. Creating a key that already exists just
 * opens it, so Solve may run repeatedly. Solve needs write access to the local machine hive, or
 * CreateSubKey throws.
 */
namespace BelneVel.AFApplicationCore.Prerequisites
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;

    /// <summary>
    /// The strong name signature check is switched off for the assemblies signed with the given public key
    /// tokens (registry key "*,token" under StrongName\Verification, in each registry view of the system).
    /// </summary>
    public class DisabledSigningCheckPrerequisite : IPrerequisite
    {
        /// <summary>
        /// Ends with a comma so that appending a token gives the "*,token" key name.
        /// </summary>
        private const string VerificationPath = @"SOFTWARE\Microsoft\StrongName\Verification\*,";

        private readonly string[] publicKeyTokens;

        public DisabledSigningCheckPrerequisite(IEnumerable<string> publicKeyTokens)
        {
            // Takes a snapshot of the tokens; passing null throws ArgumentNullException here.
            this.publicKeyTokens = publicKeyTokens.ToArray();
        }

        public PrerequisiteCheckResult Check()
        {
            // A token counts as missing when its key is absent from any view. For example, on a
            // 64-bit system a key present only in the 32-bit view is reported.
            string[] missing = this.publicKeyTokens.Where(t => GetViews().Any(v => !Exists(v, t))).ToArray();
            return missing.Length == 0
                ? new PrerequisiteCheckResult(true)
                : new PrerequisiteCheckResult(false, "The strong name check is not disabled for the public key tokens " + string.Join(", ", missing) + ".");
        }

        public void Solve()
        {
            foreach (RegistryView view in GetViews())
            {
                using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                {
                    foreach (string token in this.publicKeyTokens)
                    {
                        // The key is disposed at once, because only its existence matters.
                        root.CreateSubKey(VerificationPath + token)?.Dispose();
                    }
                }
            }
        }

        private static IEnumerable<RegistryView> GetViews()
        {
            // A 64-bit system keeps separate 64-bit and 32-bit views, and both are covered. A
            // 32-bit system has only the default view.
            return Environment.Is64BitOperatingSystem
                ? new[] { RegistryView.Registry64, RegistryView.Registry32 }
                : new[] { RegistryView.Default };
        }

        private static bool Exists(RegistryView view, string token)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            using (RegistryKey key = root.OpenSubKey(VerificationPath + token))
            {
                return key != null;
            }
        }
    }
}
