/*
 * Parses controller paths into a root type and a partial path, turning backslashes into '/' so
 * both separators are accepted. The prefix is matched ignoring case, but FullPath always rebuilds
 * it in the canonical spelling, and Equals and GetHashCode both use that rebuilt string
 * case-insensitively, which keeps them consistent for dictionary keys.
 */
using System;
using System.Linq;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// A path on the controller, "CONFIG:/..." or "KRC:/...", split into its root type and the partial path below it.
    /// Paths compare without regard to case.
    /// </summary>
    public sealed class KrcPath : IEquatable<KrcPath>
    {
        private const string ConfigPrefix = "CONFIG:/";
        private const string KrcPrefix = "KRC:/";

        public KrcPath(string fullPath)
        {
            if (fullPath == null) throw new ArgumentNullException(nameof(fullPath));
            var normalized = fullPath.Replace('\\', '/');
            if (normalized.StartsWith(ConfigPrefix, StringComparison.OrdinalIgnoreCase))
            {
                this.Type = KrcPathType.Config;
                this.PartialPath = normalized.Substring(ConfigPrefix.Length);
            }
            else if (normalized.StartsWith(KrcPrefix, StringComparison.OrdinalIgnoreCase))
            {
                this.Type = KrcPathType.Krc;
                this.PartialPath = normalized.Substring(KrcPrefix.Length);
            }
            else
            {
                // Any other string, such as a local file path, is rejected rather than guessed.
                throw new ArgumentException("Not a controller path: " + fullPath, nameof(fullPath));
            }
        }

        public KrcPath(KrcPathType type, string partialPath)
        {
            this.Type = type;
            // Leading slashes are trimmed because FullPath adds its own: a partial path
            // "\R1\a.src" becomes "R1/a.src", giving "KRC:/R1/a.src".
            this.PartialPath = (partialPath ?? throw new ArgumentNullException(nameof(partialPath))).Replace('\\', '/').TrimStart('/');
        }

        public KrcPathType Type { get; }

        public string PartialPath { get; }

        public string FullPath => (this.Type == KrcPathType.Krc ? KrcPrefix : ConfigPrefix) + this.PartialPath;

        /// <summary>The path below the controller's root folder as folder names followed by the file name.</summary>
        public string[] ToUserConfigArray()
        {
            // Example: "CONFIG:/User/a.xml" yields { "Config", "User", "a.xml" }; empty segments
            // from doubled slashes are dropped.
            var root = this.Type == KrcPathType.Krc ? "KRC" : "Config";
            return new[] { root }.Concat(this.PartialPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
        }

        public bool Equals(KrcPath other) => other != null && string.Equals(this.FullPath, other.FullPath, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => this.Equals(obj as KrcPath);

        /// <summary>
        /// Uses the same case-insensitive comparison as Equals, so equal paths always hash alike.
        /// </summary>
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(this.FullPath);

        public override string ToString() => this.FullPath;
    }
}
