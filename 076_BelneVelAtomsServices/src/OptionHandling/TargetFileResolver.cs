using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using JetBrains.Annotations;
using System.Text.RegularExpressions;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// The target file name resolver to get the absolute file paths or external file paths.
    /// </summary>
    public abstract class TargetFileResolver : ITargetFileResolver
    {
        private static readonly Regex ConfigRegex = new Regex(@"Config:", RegexOptions.IgnoreCase);
        private static readonly Regex KrcRegex = new Regex(@"KRC:", RegexOptions.IgnoreCase);
        private static readonly Regex CRegex = new Regex(@"C:", RegexOptions.IgnoreCase);
        private static readonly Regex DRegex = new Regex(@"D:", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the absolute path of the target file.
        /// </summary>
        /// <param name="targetFile">The target file.</param>
        /// <returns>The target file's absolute file path.</returns>
        public abstract string ResolveAbsolutePath(string targetFile);

        /// <summary>
        /// Gets the external file path based on an absolute file path. Needed when copying a project and
        /// changing the directory.
        /// </summary>
        /// <param name="absoluteFilePath">The target file's absolute file path.</param>
        /// <returns>The target file's external file path.</returns>
        public abstract string ResolveExternalFilePath(string absoluteFilePath);

        /// <summary>
        /// Replacements apply anywhere in the string, not only at the start, and are
        /// case-insensitive. Because "KRC:" and "Config:" are handled before "C:", "KRC:\a" becomes
        /// "KRC\a" rather than "KR" + "C". Any "C:" or "D:" that remains inside the path is
        /// rewritten as well.
        /// </summary>
        internal static string GetResolvedRelativeTargetFilePath(string targetFile)
        {
            var result = KrcRegex.Replace(targetFile, "KRC");
            result = ConfigRegex.Replace(result, "Config");
            result = CRegex.Replace(result, "C");
            result = DRegex.Replace(result, "D");

            return result;
        }

        /// <summary>
        /// This is the inverse of GetResolvedRelativeTargetFilePath for a path with a leading
        /// backslash. Example: "\KRC\R1\x.src" becomes "KRC:\R1\x.src". Order matters: "\KRC" and
        /// "\CONFIG" must be tried before "\C", or they would turn into "C:RC..." and "C:ONFIG...".
        /// Each pattern is anchored, so after one matches the leading backslash is gone and the
        /// later ones no longer match.
        /// </summary>
        protected internal static string GetExternalFilePath(string relativeFilePath)
        {
            // The registered external file may refer to another target drive (see usage
            // with target file "ExternalFiles\options\49b_KR_C4_X_RSI2.7.0/etc/rsi_xml_tmp.xml").
            relativeFilePath = new Regex(@"^\\KRC", RegexOptions.IgnoreCase).Replace(relativeFilePath, "KRC:");
            relativeFilePath = new Regex(@"^\\CONFIG", RegexOptions.IgnoreCase).Replace(relativeFilePath, "CONFIG:");
            relativeFilePath = new Regex(@"^\\C", RegexOptions.IgnoreCase).Replace(relativeFilePath, "C:");
            relativeFilePath = new Regex(@"^\\D", RegexOptions.IgnoreCase).Replace(relativeFilePath, "D:");
            return relativeFilePath;
        }

        private static IEnumerable<string> AuthorizedDrives
        {
            get
            {
                yield return @"c:\";
                yield return @"d:\";
                yield return @"krc:\";
                yield return @"config:\";
            }
        }

        /// <summary>
        /// Determines whether the target file path provded is authorized.
        /// </summary>
        /// <param name="targetFilePath">The target file path.</param>
        /// <returns>
        ///   <c>true</c> if the path is authorized, <c>false</c> otherwise.
        /// </returns>
        public bool IsTargetPathAuthorized([NotNull] string targetFilePath)
        {
            if (targetFilePath == null)
            {
                throw new ArgumentNullException("targetFilePath");
            }

            // At this point only the empty string can reach here, because null is already
            // rejected.
            if (string.IsNullOrEmpty(targetFilePath))
            {
                throw new InvalidOperationException("The target file {0} is empty.".FormatInvariant(targetFilePath));
            }

            return IsAuthorized(targetFilePath);
        }

        public string ResolveRelativePath(string targetFile)
        {
            if (string.IsNullOrEmpty(targetFile))
            {
                throw new InvalidOperationException("The target file is not set.".FormatInvariant());
            }

            return GetResolvedRelativeTargetFilePath(targetFile);
        }

        private static bool IsAuthorized(string targetFilePath)
        {
            // Forward slashes are normalized first, so "krc:/R1" is accepted the same way as
            // "krc:\R1".
            var backslashed = targetFilePath.Replace('/', '\\');
            return AuthorizedDrives.Any(
            drive => backslashed.StartsWith(drive, StringComparison.OrdinalIgnoreCase));
        }
    }
}
