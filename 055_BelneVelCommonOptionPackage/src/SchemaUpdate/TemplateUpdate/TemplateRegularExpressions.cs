using System.Text.RegularExpressions;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.TemplateUpdate
{
    /// <summary>
    /// This class contains regular expressions to manage the Template entries in the registry files.
    /// </summary>
    public static class TemplateRegularExpressions
    {
        /// <summary>
        /// Gets the regular expression for the Template section.
        /// </summary>
        /// <example>
        /// [HKEY_LOCAL_MACHINE\SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\FileHandler\TemplatesTest]
        /// </example>
        internal static readonly Regex TemplateKeyRegex = new Regex(@"^\[HKEY_LOCAL_MACHINE\\SOFTWARE\\BelneVel GmbH\\LANDALIA BOF\\OCX Control's\\FileHandler\\Template[\\\]]+([^\\\]]*)\]*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the regular expression for the DisabledUserLevel section.
        /// </summary>
        /// <example>
        /// [HKEY_LOCAL_MACHINE\SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\FileHandler\TemplatesTest\DisabledUserLevel]
        /// </example>
        internal static readonly Regex DisabledUserLevelKeyRegex = new Regex(@"^\[HKEY_LOCAL_MACHINE\\SOFTWARE\\BelneVel GmbH\\LANDALIA BOF\\OCX Control's\\FileHandler\\Template[\\\]]+[^\\]*\\DisabledUserLevel\]$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the regular expression for the TemplateList section.
        /// </summary>
        /// <example>
        /// [HKEY_LOCAL_MACHINE\SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\FileHandler\TemplateList\KRC]
        /// </example>
        internal static readonly Regex TemplateListKeyRegex = new Regex(@"^\[HKEY_LOCAL_MACHINE\\SOFTWARE\\BelneVel GmbH\\LANDALIA BOF\\OCX Control's\\FileHandler\\TemplateList[\\\]]+([^\\\]]*)\]*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the regular expression for entering a comment.
        /// </summary>
        /// <example>
        /// "Comment"="Comment for ..."
        /// </example>
        internal static readonly Regex CommentRegex = new Regex("^\"Comment\"=\"(.*)\"$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the regular expression for entering, if the user is allowed to change to directory settings.
        /// </summary>
        /// <example>
        /// "Value"=dword:1
        /// </example>
        internal static readonly Regex DisabledUserRegex = new Regex("^\"(.*)\"=dword:([0-9]*)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the regular expression for entering a mask for the directory
        /// </summary>
        /// <example>
        /// "EditMask"="$ND*.*"
        /// </example>
        internal static readonly Regex EditMaskRegex = new Regex("^\"EditMask\"=\"(.*)\"$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the regular expression for entering a file.
        /// </summary>
        /// <example>
        /// @="%SourceDir%%SourceDir%\Config\User\Common\SensorInterface\Global\Sen_System.xml""
        /// </example>
        internal static readonly Regex FileKeyRegex = new Regex(@"^@="".*\\(.*)""$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the regular expression for entering a dword value.
        /// </summary>
        /// <example>
        /// "Value"=dword:1
        /// </example>
        internal static readonly Regex UsedForDirectoryRegex = new Regex("^\"(.*)\"=dword:([0-9]*)$", RegexOptions.IgnoreCase);
    }
}
