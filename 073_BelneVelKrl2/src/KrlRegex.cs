using System.Text.RegularExpressions;

namespace BelneVel.Krl2
{
    /// <summary>
    /// Contains RegEx patterns for KRL source code.
    /// </summary>
    public class KrlRegex
    {
        /// <summary>
        /// Return type is optional and may carry array brackets. "DEFFCT REAL Calc(x:IN)" gives
        /// Type "REAL" and Name "Calc"; "DEF Main()" has no Type and gives Name "Main".
        /// </summary>
        private const string defPattern = "\\s*(def|deffct)\\s+((?<Type>[a-zA-Z0-9_$]{1,50}(\\[\\d?\\])?)\\s)?(?<Name>[a-zA-Z0-9_$]{1,50})";

        /// <summary>
        /// The optional PUBLIC keyword does not change what Name captures.
        /// </summary>
        private const string defdatPattern = "\\s*defdat\\s+(?<Name>[a-zA-Z0-9_$]{1,50})\\s*(PUBLIC)?";

        /// <summary>
        /// The RegEx pattern for all KRL definition lines up to 50 chars.
        /// </summary>
        public static Regex SrcDefLine { get; } = new Regex(pattern: defPattern,
                options: RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The RegEx pattern for all KRL definition and data definition lines up to 50 chars.
        /// </summary>
        public static Regex DefLine { get; } = new Regex(pattern: defdatPattern + "|" + defPattern,
                options: RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// The RegEx pattern for all KRL data definition lines up to 50 chars.
        /// </summary>
        public static Regex DatDefLine { get; } = new Regex(pattern: defdatPattern,
                options: RegexOptions.IgnoreCase | RegexOptions.Compiled);


        /// <summary>
        /// Get function Name
        /// </summary>
        /// <returns>
        /// String function Name or null 
        /// </returns>
        public static string GetFunctionName(string code)
        {
            // The match also succeeds on DEFDAT lines, so a data module name is returned as well.
            Match mLine = DefLine.Match(code);
            if(!mLine.Success)
            { return null; }
            else
            return mLine.Groups["Name"].Value;
        }

        /// <summary>
        /// Check src File in list
        /// </summary>
        /// <returns>
        /// Bool is src; out string moduleName
        /// </returns>
        public static bool IsSourceFile(string krlCode, out string moduleName)
        {
            // Only DEF and DEFFCT count here; a DEFDAT line does not.
            Match mLine = SrcDefLine.Match(krlCode);
            if (mLine.Success)
            {
                moduleName = mLine.Groups["Name"].Value;
                return true;
            }
            moduleName = null;
            return false;
        }

        /// <summary>
        /// Check dat File in list
        /// </summary>
        /// <returns>
        /// Bool is dat; out string moduleName
        /// </returns>
        public static bool IsDatFile(string krlCode, out string moduleName)
        {
            Match mLine = DatDefLine.Match(krlCode);
            if (mLine.Success)
            {
                moduleName = mLine.Groups["Name"].Value;
                return true;
            }
            moduleName = null;
            return false;
        }

    }
}
