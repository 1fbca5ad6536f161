using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace BelneVel.WorkOnlineWorkVisual.OptionPage
{
    /// <summary>
    /// This rule validates if the directory is not rooted and valid.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.ValidationRule" />
    public class PathValidationRule : ValidationRule
    {
        /// <summary>
        /// When overridden in a derived class, performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult" /> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, "Mustn't be null.");
            }

            string path = value.ToString();
            if (path == string.Empty)
            {
                return new ValidationResult(false, "String mustn't be empty.");
            }

            // Add backslash if necessary to avoid an unhandled exception caused by a missing value.
            if (!path.EndsWith("\\"))
            {
                // Example: "C:\Repos" becomes "C:\Repos\". The existence check further down trims
                // the backslash again.
                path = path + "\\";
            }

            try
            {
                // The result is discarded. The call serves only to raise the exceptions below for
                // illegal characters or an over-long path.
                Path.GetDirectoryName(path);
            }
            catch (ArgumentException)
            {
                return new ValidationResult(false, "Path is invalid.");
            }
            catch (PathTooLongException)
            {
                return new ValidationResult(false, "Path is too long");
            }

            // A relative path such as "Repos\" is rejected here.
            if (!Path.IsPathRooted(path))
            {
                return new ValidationResult(false, "Path is not rooted.");
            }

            if (this.ContainsInvalidChars(path))
            {
                return new ValidationResult(false, "Path contains invalid character.");
            }

            // Only a path naming an existing file is rejected. A directory that does not exist yet
            // passes, because Apply creates it.
            if (File.Exists(path.TrimEnd('\\')))
            {
                return new ValidationResult(false, "Given path is a file.");
            }

            return new ValidationResult(true, "Valid Path.");
        }

        /// <summary>
        /// This method checks if the path contains invalid character or not.
        /// </summary>
        /// <param name="path">The directory path.</param>
        /// <returns>Boolean value indicates whether any invalid character is present or not</returns>
        private bool ContainsInvalidChars(string path)
        {
            // The root is cut off first so that the drive colon is not flagged. Example:
            // "C:\Re:pos\" leaves the segment "Re:pos", which contains ':' and is therefore
            // invalid.
            string pathRoot;
            try
            {
                pathRoot = Path.GetPathRoot(path);
            }
            catch (ArgumentException)
            {
                // Returning false is harmless here, because paths that make GetPathRoot throw were
                // already rejected by the GetDirectoryName check.
                return false;
            }

            // PathRoot may be null by design!
            // GetPathRoot returns null or empty if path does not contain Root information
            // like for 'C:MyFolder' - there is a drive specified, but everything after it is in relation to the current directory of drive C.
            string pathWithoutRoot = string.Empty;
            if (pathRoot != null)
            {
                pathWithoutRoot = path.Substring(pathRoot.Length);
            }

            string[] directoryNames = pathWithoutRoot.Split(new[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
            char[] invalidChars = this.GetInvalidDirectoryChars();

            return directoryNames.Any(directoryName => directoryName.IndexOfAny(invalidChars) != -1);
        }

        /// <summary>
        /// Builds a new array of GetInvalidFileNameChars().Length + 2 entries on every call.
        /// </summary>
        private char[] GetInvalidDirectoryChars()
        {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            char[] invalidDirectoryChars = new char[invalidFileNameChars.Length + 2];

            // Add VolumeSeparatorChar (":") and PathSeparator (";") in front of the invalid file name characters.
            invalidDirectoryChars[0] = Path.VolumeSeparatorChar;
            invalidDirectoryChars[1] = Path.PathSeparator;
            invalidFileNameChars.CopyTo(invalidDirectoryChars, 2);
            return invalidDirectoryChars;
        }
    }
}
