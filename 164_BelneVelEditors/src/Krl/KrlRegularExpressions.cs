/*
 * Recognises KRL block keywords at the start of a line, case-insensitively and after any leading
 * white space. Each keyword must end at a word boundary, so longer words that merely begin with a
 * keyword do not match. Fold markers are matched as comments that start with FOLD or ENDFOLD. A
 * separate pattern checks KRL names. Every test method returns false for null text.
 */
using System.Text.RegularExpressions;

namespace BelneVel.Editors.Krl
{
    /// <summary>
    /// Patterns of KRL lines that open or close a block (control statements, spline blocks, folds,
    /// routines), matched at the start of a line, ignoring case and leading white space; and the
    /// pattern of a valid KRL name.
    /// </summary>
    public static class KrlRegularExpressions
    {
        /// <summary>
        /// CultureInvariant keeps case-insensitive matching independent of the current culture.
        /// </summary>
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant;

        /// <summary>
        /// Line adds a start anchor, optional white space and a trailing word boundary: "if x &gt;
        /// 0" matches, "IFX = 1" does not.
        /// </summary>
        public static readonly Regex If = Line("IF");
        public static readonly Regex Else = Line("ELSE");
        public static readonly Regex EndIf = Line("ENDIF");
        public static readonly Regex While = Line("WHILE");
        public static readonly Regex EndWhile = Line("ENDWHILE");
        public static readonly Regex Loop = Line("LOOP");
        public static readonly Regex EndLoop = Line("ENDLOOP");
        public static readonly Regex For = Line("FOR");
        public static readonly Regex EndFor = Line("ENDFOR");
        public static readonly Regex Repeat = Line("REPEAT");
        public static readonly Regex Until = Line("UNTIL");
        public static readonly Regex Switch = Line("SWITCH");
        public static readonly Regex SwitchCase = Line("CASE");
        public static readonly Regex DefaultCase = Line("DEFAULT");
        public static readonly Regex EndSwitch = Line("ENDSWITCH");
        /// <summary>
        /// "PTP_SPLINE" matches the second alternative; "SPLINE_A" does not match, because '_' is a
        /// word character and leaves no boundary after SPLINE.
        /// </summary>
        public static readonly Regex SplineBlock = Line("(?:SPLINE|PTP_SPLINE)");
        public static readonly Regex EndSpline = Line("ENDSPLINE");

        /// <summary>A ";FOLD" line.</summary>
        public static readonly Regex FoldStartLineRegex = new Regex(@"^\s*;\s*FOLD\b", Options);

        /// <summary>An ";ENDFOLD" line.</summary>
        public static readonly Regex FoldEndLineRegex = new Regex(@"^\s*;\s*ENDFOLD\b", Options);

        /// <summary>A routine header: DEF or DEFFCT, optionally GLOBAL.</summary>
        public static readonly Regex Def = new Regex(@"^\s*(?:GLOBAL\s+)?(?:DEF|DEFFCT)\b", Options);

        /// <summary>A routine end: END or ENDFCT.</summary>
        public static readonly Regex End = Line("(?:END|ENDFCT)");

        /// <summary>A KRL name: a letter, '_' or '$' first, then letters, digits, '_' or '$', at most 24 characters.</summary>
        public static readonly Regex ValidNameRegex = new Regex(@"^[A-Za-z_$][A-Za-z0-9_$]{0,23}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public static bool IsIfStatement(string text) => Matches(If, text);

        public static bool IsElseStatement(string text) => Matches(Else, text);

        public static bool IsEndIfStatement(string text) => Matches(EndIf, text);

        public static bool IsWhileStatement(string text) => Matches(While, text);

        public static bool IsEndwhileStatement(string text) => Matches(EndWhile, text);

        public static bool IsLoopStatement(string text) => Matches(Loop, text);

        public static bool IsLoopEnd(string text) => Matches(EndLoop, text);

        public static bool IsForStatement(string text) => Matches(For, text);

        public static bool IsEndforStatement(string text) => Matches(EndFor, text);

        public static bool IsRepeatStatement(string text) => Matches(Repeat, text);

        public static bool IsUntilStatement(string text) => Matches(Until, text);

        public static bool IsSwitchStatement(string text) => Matches(Switch, text);

        public static bool IsCaseStatement(string text) => Matches(SwitchCase, text);

        public static bool IsDefaultStatement(string text) => Matches(DefaultCase, text);

        /// <summary>
        /// True for either branch label of a SWITCH block.
        /// </summary>
        public static bool IsCaseOrDefaultStatement(string text) => IsCaseStatement(text) || IsDefaultStatement(text);

        public static bool IsEndswitchStatement(string text) => Matches(EndSwitch, text);

        public static bool IsSplineBlockStatement(string text) => Matches(SplineBlock, text);

        public static bool IsEndsplineStatement(string text) => Matches(EndSpline, text);

        public static bool IsFoldStart(string text) => Matches(FoldStartLineRegex, text);

        public static bool IsFoldEnd(string text) => Matches(FoldEndLineRegex, text);

        public static bool IsDefStatement(string text) => Matches(Def, text);

        public static bool IsEndStatement(string text) => Matches(End, text);

        /// <summary>
        /// The keyword is inserted as regex text, so alternations such as "(?:END|ENDFCT)" can be
        /// passed.
        /// </summary>
        private static Regex Line(string keyword) => new Regex(@"^\s*" + keyword + @"\b", Options);

        /// <summary>
        /// Null text counts as no match instead of throwing.
        /// </summary>
        private static bool Matches(Regex regex, string text) => text != null && regex.IsMatch(text);
    }
}
