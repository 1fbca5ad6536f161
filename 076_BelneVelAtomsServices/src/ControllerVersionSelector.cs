/*
 * Builds a case-insensitive map from controller type to the firmware versions configured for it,
 * and answers which version to suggest for a type. The constructor loads every configuration entry
 * once; while the comma-separated lists are split, each parseable version greater than
 * highestVersion replaces it, and that value later serves as the fallback answer.
 * GetLatestVersion(type) returns the first configured version, and the two-argument overload picks
 * the newest supported build within a MAJOR.MINOR line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices
{
    /// <summary>
    /// Determines the latest version of a device controller (firmware) version by a given type (e.g. KRC4) uses ControllerVersionConfiguration
    /// </summary>
    internal class ControllerVersionSelector
    {
        /// <summary>
        /// Starts at 8.3.0 and only grows during loading; it is returned as a three-part string
        /// when no configured version applies.
        /// </summary>
        private Version highestVersion = new Version(8, 3, 0);
        /// <summary>
        /// Keyed by lower-cased controller type with a case-insensitive comparer; each list keeps
        /// configuration order without duplicates.
        /// </summary>
        private Dictionary<string, IList<string>> versionStore;

        public ControllerVersionSelector(IEnumerable<ControllerVersionConfiguration> configuredVersion)
        {
            LoadVersions(configuredVersion);
        }


        public string GetLatestVersion(string controllerType)
        {
            var fullController = controllerType;
            // The keys are stored in lower case and compared without regard to case.
            if (!versionStore.ContainsKey(fullController))
            {
                // Falls back to the first whitespace-separated word, so "KRC4 SR" with no entry of
                // its own uses the "KRC4" list.
                fullController = controllerType.Split()[0];
            }

            if (versionStore.ContainsKey(fullController))
            {
                // The first entry in configuration order, not the numerically highest, is taken as
                // the latest.
                var latestVersion = versionStore[fullController].FirstOrDefault();
                if (latestVersion != null)
                {
                    return latestVersion;
                }
            }

            return highestVersion.ToString(3);
        }

        public string GetLatestVersion(string controllerType, string version)
        {
            // Looks up the type's list with the exact key only, without the first-word fallback
            // used by the one-argument overload.
            return GetLatestVersion(version, GetSupportedVersions(controllerType), highestVersion.ToString(3));
        }

        /// <summary>
        /// Returns the highest supported version greater than the <paramref name="version"/> with the same major and minor part,
        /// the <paramref name="version"/> itself if there is no greater one, or the highest version if it cannot be parsed.
        /// </summary>
        /// <param name="version">The reference version. May only be in the format MAJOR.MINOR</param>
        /// <param name="supportedVersions">The list of supported versions.</param>
        /// <param name="highestVersion">The highest known version.</param>
        /// <returns>A version greater than the <paramref name="version"/> or the <paramref name="version"/> itself if there is no greater.</returns>
        internal static string GetLatestVersion(string version, IEnumerable<string> supportedVersions,
            string highestVersion)
        {
            Version parsedVersion;
            if (!Version.TryParse(version, out parsedVersion))
            {
                return highestVersion;
            }

            // A three-part input such as "8.5.2" throws rather than returning; for "8.5" Build is
            // -1 and the method goes on.
            if (parsedVersion.Build >= 0)
            {
                throw new System.InvalidOperationException("Build is specified but not expected.");
            }

            if (parsedVersion.Major < 0 || parsedVersion.Minor < 0)
            {
                return highestVersion;
            }

            // Since Build of the reference is -1, any supported version on the same line
            // qualifies. Example: "8.5" with supported "8.5.2", "8.5.7" and "8.6.1" gives 8.5.7;
            // with nothing on 8.5 the input "8.5" comes back unchanged.
            List<Version> parsedSupportedVersions = ToVersion(supportedVersions).Where(v => v.Major == parsedVersion.Major && v.Minor == parsedVersion.Minor && v.Build > parsedVersion.Build).ToList();
            if (parsedSupportedVersions.Any())
            {
                return parsedSupportedVersions.Max().ToString(3);
            }

            return version;
        }

        private static IEnumerable<Version> ToVersion(IEnumerable<string> supportedVersions)
        {
            foreach (string supportedVersion in supportedVersions)
            {
                // Version.Parse throws on text that does not parse; GetSplittedVersions logs such
                // entries but still stores them, so one unparseable configured version makes this
                // lookup throw.
                yield return Version.Parse(supportedVersion);
            }
        }

        public IEnumerable<string> GetSupportedVersions(string controllerType)
        {
            if (versionStore.ContainsKey(controllerType))
            {
                return versionStore[controllerType];
            }

            return new List<string>();
        }


        public IDictionary<string, IList<string>> GetAllSupportedVersions()
        {
            // Returns the stored dictionary itself, so changes made by a caller alter later
            // lookups.
            return versionStore;
        }

        private IEnumerable<string> GetSplittedVersions(string commaseperatedVersions)
        {
            // Iterated lazily: highestVersion changes only as LoadVersions enumerates the result.
            // Each piece is trimmed of spaces and tabs and empty pieces are dropped, so "8.3.0,
            // 8.5.2,," yields two versions.
            string[] versions = commaseperatedVersions.Split(',');
            foreach (string c in versions)
            {
                string trimmedVersion = c.Trim(new[] { ' ', '\t' });
                if (!string.IsNullOrEmpty(trimmedVersion))
                {
                    try
                    {
                        Version controllerVersion = new Version(trimmedVersion);
                        if (controllerVersion > highestVersion)
                        {
                            highestVersion = controllerVersion;
                        }
                    }
                    catch(Exception ex)
                    {
                        DebugLogger.WriteError(ex, "Error while parsing configured controller version");
                    }
                    yield return trimmedVersion;
                }
            }
        }

        private void LoadVersions(IEnumerable<ControllerVersionConfiguration> configuredVersion)
        {
            // With this comparer, entries for "KRC4" and "krc4" merge into one list; items with a
            // null or empty KrcType are skipped.
            versionStore = new Dictionary<string, IList<string>>(StringComparer.CurrentCultureIgnoreCase);
            foreach (ControllerVersionConfiguration configuredVersionItem in configuredVersion)
            {
                string controllerTypeKey = configuredVersionItem.KrcType;
                if (!string.IsNullOrEmpty(controllerTypeKey))
                {
                    controllerTypeKey = controllerTypeKey.ToLower();
                    IList<string> versionsForCurrentType;
                    if (!versionStore.ContainsKey(controllerTypeKey))
                    {
                        versionsForCurrentType = new List<string>();
                        versionStore[controllerTypeKey] = versionsForCurrentType;
                    }
                    else
                    {
                        versionsForCurrentType = versionStore[controllerTypeKey];
                    }

                    IEnumerable<string> suggestedVersions = GetSplittedVersions(configuredVersionItem.SuggestedVersions);
                    foreach (string version in suggestedVersions)
                    {
                        // Duplicate checks compare the trimmed text, so "8.5" and "8.5.0" both
                        // stay.
                        if (!versionsForCurrentType.Contains(version))
                        {
                            versionsForCurrentType.Add(version);
                        }
                    }
                }
            }
        }
    }
}
