using System;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Class with static public string properties that return regex jet.
    /// </summary>
    public class RegularExpressions
    {
        /// <summary>
        /// Gets RegularExpression for directory paths.
        /// </summary>
        public static string DirectoryName
        {
            get
            {
                // Matches either a single word character, or a run that starts with a word
                // character and ends with a word character or dot. "Data 1" and "abc." pass; "
                // abc" and "abc " fail.
                return @"^(\w|\w[\w. ]*[\w.])$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for files paths with extension.
        /// </summary>
        public static string FileName
        {
            get
            {
                // Needs one or more dot-terminated segments of letters, digits, underscores or
                // hyphens, then an alphanumeric extension. "a.b.txt" passes; "readme" and "a
                // b.txt" fail, since spaces are never allowed.
                return @"^(([A-Za-z0-9]|_|-)+[.])+[A-Za-z0-9]+$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for file paths with extension or directories without extension.
        /// </summary>
        public static string WildcardValidFilePathWithExtension
        {
            get
            {
                // The whole body is optional, so an empty string matches. A non-empty value needs
                // a dot that is not directly after a backslash.
                return @"^([^\\\/:?""<>|]+(\S:\\)?[^\\\/:?""<>|]*(?<!\\)\.[^\\\/:?""<>|]*)?$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for names of entities with display names (e.g.: .kxr files, file manipulations, etc.)
        /// Do not put restriction on the format of the dots! Will cause problem with the iteration pattern checks!!!
        /// </summary>
        public static string BasicDisplayName
        {
            get
            {
                return @"^[^\\/:*?\""<>|]*$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for file manipulation display names (e.g.: file manipulations) and display names of the FileManipulation actions.
        /// </summary>
        public static string FileManipulationDisplayName
        {
            get
            {
                // Wildcards, colon, both slashes and $ are allowed so that patterns such as
                // "C:\KRC\*.src" pass. At least one character is required.
                return @"^([A-Za-z0-9]|_|-|\.|&|\*|\?|:|\/|\\|\$|\s)+$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for valid file manipulation target file paths with wildcards.
        /// </summary>
        public static string WildcardValidFileManipulationTargetFilePath
        {
            get
            {
                return @"^[^\\/:?""<>|]+(\S*:\\)?[^/:?""<>|]*$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for KOP file names input.
        /// </summary>
        public static string KopName
        {
            get
            {
                // Needs at least one character; only letters, digits, dot, underscore, space and
                // hyphen are allowed.
                return @"^[a-zA-Z0-9._ -]+$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for two or three digits version.
        /// Example: 11.23.0
        /// </summary>
        public static string TwoOrThreeDigitsVersion
        {
            get
            {
                return @"^\d{1,5}\.\d{1,5}(\.\d{1,5}){0,1}$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for two or three digits version.
        /// Example: 12.30.7 , 12.30.14.1
        /// </summary>
        public static string Version
        {
            get
            {
                // Three parts are required and a fourth is optional. Trailing whitespace is also
                // accepted, so "12.30.7 " passes.
                return @"^\d{1,5}\.\d{1,5}\.\d{1,5}((\.\d{1,5})|\s*){0,1}$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for supported KRC version.
        /// Example: 11.25.63, 11.26.55
        /// </summary>
        public static string SupportedKrcVersion
        {
            get
            {
                // A comma-separated list of two-part versions, with optional spaces after each
                // comma, e.g. "11.25, 11.26".
                return @"^\d{1,5}\.\d{1,5}(,\s*\d{1,5}\.\d{1,5})*$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for multiple supported krc versions.
        /// Example: 11.11.24, 11.12.3, 11.13.6, 11.15.2, 12.30.7, 12.40.5
        /// </summary>
        public static string MultipleTwoOrThreeDigitsVersion
        {
            get
            {
                // The outer group is optional, so an empty string matches. Each list item has two
                // or three parts.
                return @"^(\d{1,5}\.\d{1,5}(\.\d{1,5})?(,\s*\d{1,5}\.\d{1,5}(\.\d{1,5})?)*)?$";
            }
        }

        /// <summary>
        /// Gets RegularExpression for help functionality.
        /// </summary>
        public static string WrongKrcVersions
        {
            get
            {
                // Returns the same pattern, so the help check accepts exactly what the version
                // list field accepts.
                return MultipleTwoOrThreeDigitsVersion;
            }
        }

        /// <summary>
        /// Gets RegularExpression for Option package name input.
        /// </summary>
        public static string OptionPackageName
        {
            // The first character must be a letter, digit or underscore; dots, ampersands,
            // whitespace and hyphens may follow. "_My Pkg-1.0" passes; ".pkg" fails.
            get { return @"^[a-zA-Z0-9_]+[a-zA-Z0-9_.&\s\-]*$"; }
        }

        /// <summary>
        /// Gets RegularExpression for Option package display name input.
        /// </summary>
        public static string OptionPackageDisplayName
        {
            // Identical to the name pattern, so display names are held to the same character set.
            get { return @"^[a-zA-Z0-9_]+[a-zA-Z0-9_.&\s\-]*$"; }
        }

        /// <summary>
        /// Gets RegularExpression for Option package name input correction.
        /// </summary>
        public static string OptionPackageNameCorrection
        {
            // This pattern has no anchors and uses a negated class, so each match is one
            // disallowed character. Replacing every match strips it to the set the name pattern
            // allows.
            get { return @"[^a-zA-Z0-9_.&\s\-]"; }
        }

        /// <summary>
        /// Gets RegularExpression for file paths after imported .TechPkg file.
        /// </summary>
        public static string PicturePath
        {
            // Group 1 is the prefix, group 2 is `picture[] "`, group 3 is the quoted path and
            // group 4 is the closing quote and the rest of the line. Group 3 is what callers test
            // for content.
            get {  return @"^(.*)(picture\[\] "")([a-zA-Z0-9:_.\\ -]*)("".*)$"; }
        }

        /// <summary>
        /// Gets RegularExpression for isModuleXml file name.
        /// </summary>
        public static string IsModuleXmlFileName
        {
            // "(.?)*" accepts any run of characters, and the dot before "xml" is unescaped, so it
            // matches any character.
            get {  return @"^Module(s)?_(.?)*.xml$"; }
        }

        /// <summary>
        /// Gets RegularExpression for value between 0 and 99.
        /// </summary>
        public static string ZeroOneOrTwoDigitsVersion
        {
            // The integer part may be empty, so both "" and ".5" match.
            get { return @"^\d{0,5}(\.\d{1,5}){0,1}$"; }
        }
    }
}
