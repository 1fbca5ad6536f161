/*
 * Turns one KRL spline movement, held as folded text with Landalia.* metadata, into its
 * counterpart for a reversed path, cutting the movement into regex capture groups and re-emitting
 * them with substituted point and data names. The two-argument constructor keeps the target
 * movement's text and kind but points it at the start movement's point and data names, while the
 * one-argument constructor re-emits a single movement, turning SLIN into SPL and SCIRC into SLIN.
 * Both first run GetAdditionalMovementInformation, which fills the protected properties that every
 * builder method reads, so it must run before any builder. SplBlockMotionPathReversing uses the
 * one-argument form for the last movement of a block and the two-argument form for each pair of
 * neighbouring movements, walking backwards.
 */
namespace BelneVel.Editors.Common.Reversing
{
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Klasse zum sichern von SPLINE Bahnen in
    /// einem zur ursprünglichen Bahn gespiegelten
    /// SPLINE-Block.
    /// </summary>
    public class SplineReversingBase
    {
        /// <summary>
        /// The flag patterns have no groups and only count occurrences; the value patterns capture
        /// the text between the key and the next ';' in group 1, so PointName=P1; yields P1.
        /// </summary>
        protected readonly string GetBlendingPattern = "Landalia.BlendingEnabled=True";
        protected readonly string GetGlobalPointInfoPattern = "Landalia.IsGlobalPoint=True";
        protected readonly string GetHelpPositionPattern = "Landalia.HelpPointName=(.*?);";
        protected readonly string GetLdatPattern = "Landalia.MoveDataName=(.*?);";
        protected readonly string GetPdatPattern = "Landalia.MoveDataPtpName=(.*?);";
        protected readonly string GetPositionPattern = "Landalia.PointName=(.*?);";
        protected readonly string GetVelCpPattern = "Landalia.VelocityPath=(.*?);";
        protected readonly string GetVelPtpPattern = "Landalia.VelocityPtp=(.*?);";
        /// <summary>
        /// Singleline lets '.' cross line breaks, so the lazy gaps in the build patterns can span
        /// all lines of a fold; IgnoreCase lets keys and keywords match in any letter case.
        /// </summary>
        protected const RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineReversingBase"/> class.
        /// Reversed Bahn-Block mit einem Bewegungsprogrammieren.
        /// </summary>
        /// <param name="krlStartMovementScript">KRL-Quellcode Startprogrammierung einer Bewegung.</param>
        /// <param name="krlTargetMovementScript">KRL-Quellcode Zielposition einer Bewegung.</param>
        public SplineReversingBase(string krlStartMovementScript, string krlTargetMovementScript)
        {
            // The original path is the target movement, because the reversed output is derived
            // from the target's text.
            this.KrlScriptForOriginalPath = krlTargetMovementScript;

            // Holen wichtiger Informationen, zum
            // Aufbau der Gesicherten Bahn
            if (this.GetAdditionalMovementInformation(krlStartMovementScript, krlTargetMovementScript))
            {
                // Reached only when the start script names exactly one point; otherwise
                // KrlScriptForReversePath keeps its default null.
                this.KrlScriptForReversePath = this.BuildReverseScript(krlTargetMovementScript);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineReversingBase"/> class.
        /// Reversed Bahn-Block von einem SPLINE-Punkt ohne Bewegungsprogrammierung
        /// in einen LIN-Punkt.
        /// </summary>
        /// <param name="krlStartMovementScript">KRL-Quellcode in einer Bewegung in einem SPLINE-Block.</param>
        public SplineReversingBase(string krlStartMovementScript)
        {
            // Here the movement is both start and target, so start and target data names are read
            // from the same text.
            this.KrlScriptForOriginalPath = krlStartMovementScript;

            // Holen wichtiger Informationen, zum
            // Aufbau der Gesicherten Bahn
            if (this.GetAdditionalMovementInformation(krlStartMovementScript, krlStartMovementScript))
            {
                // Only the movement type changes for LIN and CIRC; no data name replacement is
                // applied, and the point written is the movement's own point.
                this.KrlScriptForReversePath = this.RebuildToLinScript(krlStartMovementScript);
            }
        }

        /// <summary>
        /// Gets Pattern für Abfrage, das splineBlock ein SPLINE-Block ist.
        /// </summary>
        public string IsSplineBlockPattern
        {
            get
            {
                return ";FOLD SPLINE .*?;ENDFOLD ENDSPLINE ;%{V}";
            }
        }

        /// <summary>
        /// Gets Pattern für Abfrage, das splineBlock ein SPLINE-PTP-Block ist.
        /// </summary>
        public string IsSplinePtpBlockPattern
        {
            get
            {
                return ";FOLD SPLINE PTP .*?;ENDFOLD ENDSPLINE ;%{V}";
            }
        }

        /// <summary>
        /// Gets KRL-Code, wie er in der CAD erstellt wurde.
        /// </summary>
        public string KrlScriptForOriginalPath { get; protected set; }

        /// <summary>
        /// Gets KRL-Code der temporären rechts gesicherten Bahn.
        /// </summary>
        public string KrlScriptForReversePath { get; protected set; }

        protected string LinReBuildReverseScriptPatern
        {
            get
            {
                // Groups used by ReBuilddReverseScriptForLin: 1 indentation and fold keyword, 2
                // header point, 3 space, 4 text up to PointName=, 5 text up to IlfCommand=, 6
                // inner ;ENDFOLD, 7 SLIN, 8 X or gX, 9 optional tail, 10 closing ;ENDFOLD; the
                // uncaptured lazy gaps hold old values that are replaced or dropped.
                return "([\\ ,\\t]*;FOLD SLIN )(.*?)( )(.*?Landalia.PointName=).*?(; .*? IlfCommand=).*?(;ENDFOLD).*?(SLIN )(X|gX).*?(| .*?)([\\ ,\\t]*;ENDFOLD)";
            }
        }

        protected string CircBuildReverseScriptPatern
        {
            get
            {
                // Groups used by BuildReverseScriptForCirc: 1 fold keyword, 2 and 3 the spaces
                // after the two header names, 4 text up to PointName=, 5 HelpPointName key, 6 text
                // up to the motion line, 7 SCIRC X or gX, 8 the comma and second X or gX, 9
                // optional tail, 10 closing ;ENDFOLD.
                return "([\\ ,\\t]*;FOLD SCIRC ).*?( ).*?( )(.*?; Landalia.PointName=).*?(; Landalia.HelpPointName=).*?(;.*?; Landalia.*?)(SCIRC X|SCIRC gX).*?(, gX|, X).*?(| .*?)([\\ ,\\t]*;ENDFOLD)";
            }
        }

        protected string CircReBuildReverseScriptPatern
        {
            get
            {
                // Groups used by RebuildReverseScriptForCirc: 1 fold start, 2 SCIRC, 3 and 4
                // spaces, 5 text up to PointName=, 6 HelpPointName key, 7 text up to IlfCommand=,
                // 8 inner ;ENDFOLD, 9 SCIRC, 10 X or gX, 11 optional tail, 12 closing ;ENDFOLD.
                return "([\\ ,\\t]*;FOLD )(SCIRC ).*?( ).*?( )(.*?; Landalia.PointName=).*?(; Landalia.HelpPointName=).*?(; .*? IlfCommand=).*?(;ENDFOLD).*?(SCIRC )(gX|X).*?, .*?(| .*?)([\\ ,\\t]*;ENDFOLD)";
            }
        }

        /// <summary>
        /// Read from the target script; stays null when no single HelpPointName entry exists, and a
        /// null fragment then adds nothing when appended.
        /// </summary>
        protected string HelpPosition { get; set; }

        /// <summary>
        /// The Is*Movement checks count this literal marker; a script is classified as that kind
        /// only when the marker occurs exactly once.
        /// </summary>
        protected string IsCircMovementPattern
        {
            get
            {
                return "IlfCommand=SCIRC";
            }
        }

        /// <summary>
        /// True only when the global point marker occurs exactly once in the start script.
        /// </summary>
        protected bool IsGlobal { get; set; }

        protected string IsLinMovementPattern
        {
            get
            {
                return "IlfCommand=SLIN";
            }
        }

        protected string IsPtpMovementPattern
        {
            get
            {
                return "IlfCommand=SPTP";
            }
        }

        protected string IsSplMovementPattern
        {
            get
            {
                return "IlfCommand=SPL";
            }
        }

        /// <summary>
        /// Uses the same group numbering as the PTP and SPL patterns, so
        /// BuildReverseScriptForLinPtpSpl serves all three.
        /// </summary>
        protected string LinBuildReverseScriptPatern
        {
            get
            {
                return "([\\ ,\\t]*;FOLD SLIN )(.*?)( )(.*?Landalia.PointName=).*?(; .*?)(SLIN X|SLIN gX).*?(| .*?)([\\ ,\\t]*;ENDFOLD)";
            }
        }

        /// <summary>
        /// Unlike the LIN and SPL patterns, leading spaces or tabs are not part of group 1, so they
        /// stay outside the match and are not copied.
        /// </summary>
        protected string PtpBuildReverseScriptPatern
        {
            get
            {
                return "(;FOLD SPTP )(.*?)( )(.*?Landalia.PointName=).*?(; .*?)(SPTP X|SPTP gX).*?(| .*?)(;ENDFOLD)";
            }
        }

        protected string SplBuildReverseScriptPatern
        {
            get
            {
                return "([\\ ,\\t]*;FOLD SPL )(.*?)( )(.*?Landalia.PointName=).*?(; .*?)(SPL X|SPL gX).*?(| .*?)([\\ ,\\t]*;ENDFOLD)";
            }
        }

        /// <summary>
        /// Start data names replace the target ones in BuildReverseScript; GetLDAT and GetPDAT
        /// return DEFAULT when an entry is missing or repeated.
        /// </summary>
        protected string StartLDAT { get; set; }

        protected string StartPDAT { get; set; }

        protected string StartPosition { get; set; }

        protected string TargetLDAT { get; set; }

        protected string TargetPDAT { get; set; }

        protected string VelCp { get; set; }

        protected string VelPtp { get; set; }

        /// <summary>
        /// Read from the start script; true only when the blending marker occurs exactly once.
        /// </summary>
        protected bool WithBlending { get; set; }

        /// <summary>
        /// Appends the fragments in list order to the given builder and returns its whole content,
        /// so the builder must arrive empty for the result to hold only these fragments.
        /// </summary>
        protected static string AssembledCode(List<string> KrlCodeFragments, StringBuilder sb)
        {
            for (int i = 0; i < KrlCodeFragments.Count; i++)
            {
                sb.Append(KrlCodeFragments[i]);
            }

            return sb.ToString();
        }

        protected void BuildReverseScriptForCirc(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
            {
                throw new System.ArgumentNullException("KrlCodeFragments");
            }

            if (matches == null)
            {
                throw new System.ArgumentNullException("matches");
            }

            // The group count is fixed by the pattern, so in effect this only requires exactly one
            // match; with none or several, nothing is added and the assembled text is empty.
            if (matches.Count == 1 && matches[0].Groups.Count > 10)
            {
                // Header names become help point then start point, PointName becomes the start
                // point, HelpPointName the help point, and the motion line becomes SCIRC X<help>,
                // X<start>; for example help H1 and start P1 give SCIRC XH1, XP1.
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add(this.HelpPosition);
                KrlCodeFragments.Add(matches[0].Groups[2].Value);
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(this.HelpPosition);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
                KrlCodeFragments.Add(matches[0].Groups[7].Value);
                KrlCodeFragments.Add(this.HelpPosition);
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add(this.StartPosition);

                // 9 kann enthalten sein oder nicht.
                KrlCodeFragments.Add(string.IsNullOrEmpty(matches[0].Groups[9].ToString()) ? System.Environment.NewLine : matches[0].Groups[9].Value);
                KrlCodeFragments.Add(matches[0].Groups[10].Value);
                // The trailing newline separates this movement from the next text appended after
                // it.
                KrlCodeFragments.Add(System.Environment.NewLine);
            }
        }

        protected void BuildReverseScriptForLinPtpSpl(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
            {
                throw new System.ArgumentNullException("KrlCodeFragments");
            }

            if (matches == null)
            {
                throw new System.ArgumentNullException("matches");
            }

            // As with the CIRC builder, this in effect requires exactly one match; otherwise the
            // fragment list stays empty.
            if (matches.Count == 1 && matches[0].Groups.Count > 8)
            {
                // Group 2 and the old point values are not copied; StartPosition fills their three
                // places, so with start P1, ;FOLD SPTP P2 ... PointName=P2; ... SPTP XP2 becomes
                // ;FOLD SPTP P1 ... PointName=P1; ... SPTP XP1.
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
                KrlCodeFragments.Add(this.StartPosition);

                // 7 kann enthalten sein oder nicht.
                KrlCodeFragments.Add(string.IsNullOrEmpty(matches[0].Groups[7].ToString()) ? System.Environment.NewLine : matches[0].Groups[7].Value);
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add(System.Environment.NewLine);
            }
        }

        protected bool IsCircMovement(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.IsCircMovementPattern, SplineReversingBase.regexOptions);
            // A pattern without groups always reports exactly one group, so the result depends
            // only on the marker occurring once; zero or two occurrences give false.
            return matches.Count == 1 && matches[0].Groups.Count == 1;
        }

        protected bool IsLinMovement(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.IsLinMovementPattern, SplineReversingBase.regexOptions);
            // Same rule as IsCircMovement: exactly one IlfCommand=SLIN occurrence.
            return matches.Count == 1 && matches[0].Groups.Count == 1;
        }

        protected bool IsPtpMovement(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.IsPtpMovementPattern, SplineReversingBase.regexOptions);
            // Same rule: exactly one IlfCommand=SPTP occurrence.
            return matches.Count == 1 && matches[0].Groups.Count == 1;
        }

        /// <summary>
        /// Überprüfung ob der übergebene Parameter ein
        /// SPLINE-Block ist.
        /// </summary>
        /// <param name="krlMovementScript">Quellcode eines SPLINE-Blocks.</param>
        /// <returns>Ergebnis der Überprüfung.</returns>
        protected bool IsSplineBlock(string krlMovementScript)
        {
            // The lazy gap with Singleline spans from a SPLINE fold to the nearest ENDSPLINE fold
            // line; two such blocks in the text give false.
            MatchCollection matches = Regex.Matches(krlMovementScript, this.IsSplineBlockPattern, SplineReversingBase.regexOptions);
            return matches.Count == 1 && matches[0].Groups.Count == 1;
        }

        protected bool IsSplinePtpBlock(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.IsSplinePtpBlockPattern, SplineReversingBase.regexOptions);
            return matches.Count == 1 && matches[0].Groups.Count == 1;
        }

        protected void ReBuilddReverseScriptForLin(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
            {
                throw new System.ArgumentNullException("KrlCodeFragments");
            }

            if (matches == null)
            {
                throw new System.ArgumentNullException("matches");
            }

            // Requires exactly one match of the LIN rebuild pattern, in effect; otherwise nothing
            // is added.
            if (matches.Count == 1 && matches[0].Groups.Count > 9)
            {
                // Indentation group 1 is not copied; the fold starts with a literal SPL keyword
                // followed by the point, which in this path is the movement's own point.
                KrlCodeFragments.Add(";FOLD SPL ");
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                // The IlfCommand value becomes SPL, the old value lying in the uncaptured gap
                // after group 5; the newlines put the inner ;ENDFOLD and the motion line on lines
                // of their own.
                KrlCodeFragments.Add("SPL");
                KrlCodeFragments.Add(System.Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
                KrlCodeFragments.Add(System.Environment.NewLine);
                KrlCodeFragments.Add("SPL "); // 8 ist enthalten 9 kann enthalten sein oder nicht
                // Keeps the original X or gX prefix from group 8, giving SPL XP1 or SPL gXP1 for
                // point P1.
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[9].Value);
                // Ends the motion line when the optional tail group 9 is empty.
                if (matches[0].Groups[9].Value == string.Empty)
                {
                    KrlCodeFragments.Add(System.Environment.NewLine);
                }

                KrlCodeFragments.Add(matches[0].Groups[10].Value);
                KrlCodeFragments.Add(System.Environment.NewLine);
            }
        }

        protected void RebuildReverseScriptForCirc(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
            {
                throw new System.ArgumentNullException("KrlCodeFragments");
            }

            if (matches == null)
            {
                throw new System.ArgumentNullException("matches");
            }

            // Requires exactly one match of the CIRC rebuild pattern, in effect; otherwise nothing
            // is added.
            if (matches.Count == 1 && matches[0].Groups.Count > 12)
            {
                // The SCIRC header becomes SLIN with the point; group 4, the help point entry
                // (group 6 and the value after it) and group 9 are not copied, so the help point
                // disappears from the result.
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add("SLIN ");
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(this.StartPosition);

                // 7 ist enthalten 10 kann enthalten sein oder nicht
                KrlCodeFragments.Add(matches[0].Groups[7].Value);
                // IlfCommand becomes SLIN, then the inner ;ENDFOLD, then the motion line SLIN
                // X<point> or SLIN gX<point>; the text after X up to the second point argument is
                // not copied.
                KrlCodeFragments.Add("SLIN ");
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add("SLIN ");
                KrlCodeFragments.Add(matches[0].Groups[10].Value);
                KrlCodeFragments.Add(this.StartPosition);
                KrlCodeFragments.Add(string.IsNullOrEmpty(matches[0].Groups[11].ToString()) ? System.Environment.NewLine : matches[0].Groups[11].Value);
                KrlCodeFragments.Add(matches[0].Groups[12].Value);
            }
        }

        private string BuildReverseScript(string krlMovementScript)
        {
            // The property is empty while building; the constructor then stores the returned text
            // in it.
            this.KrlScriptForReversePath = string.Empty;
            List<string> krlCodeFragments = new List<string>();
            StringBuilder sb = new StringBuilder();

            // CIRC is tested first because it needs its own pattern and builder with the help
            // point.
            if (this.IsCircMovement(krlMovementScript))
            {
                MatchCollection matches = Regex.Matches(krlMovementScript, this.CircBuildReverseScriptPatern, SplineReversingBase.regexOptions);
                this.BuildReverseScriptForCirc(ref krlCodeFragments, matches);
                // Swaps target for start LDAT name in three contexts: between spaces, after L at a
                // line end, and between = and ;. With target CPDAT2 and start CPDAT1, =CPDAT2;
                // becomes =CPDAT1;.
                return AssembledCode(krlCodeFragments, sb).Replace(" " + this.TargetLDAT + " ", " " + this.StartLDAT + " ").Replace("L" + this.TargetLDAT + System.Environment.NewLine, "L" + this.StartLDAT + System.Environment.NewLine).Replace("=" + this.TargetLDAT + ";", "=" + this.StartLDAT + ";");
            }
            else
            {
                // Pattern precedence is PTP, then LIN, and any other kind falls back to the SPL
                // pattern.
                MatchCollection match2 = Regex.Matches(krlMovementScript, this.IsPtpMovement(krlMovementScript) ? this.PtpBuildReverseScriptPatern : this.IsLinMovement(krlMovementScript) ? this.LinBuildReverseScriptPatern : this.SplBuildReverseScriptPatern, SplineReversingBase.regexOptions);
                this.BuildReverseScriptForLinPtpSpl(ref krlCodeFragments, match2);
                // PTP movements swap PDAT names, all others LDAT names, using the same three
                // contexts as the CIRC branch.
                return AssembledCode(krlCodeFragments, sb).Replace(" " + (this.IsPtpMovement(krlMovementScript) ? this.TargetPDAT : this.TargetLDAT) + " ", " " + (this.IsPtpMovement(krlMovementScript) ? this.StartPDAT : this.StartLDAT) + " ").Replace("L" + (this.IsPtpMovement(krlMovementScript) ? this.TargetPDAT : this.TargetLDAT) + System.Environment.NewLine, "L" + (this.IsPtpMovement(krlMovementScript) ? this.StartPDAT : this.StartLDAT) + System.Environment.NewLine).Replace("=" + (this.IsPtpMovement(krlMovementScript) ? this.TargetPDAT : this.TargetLDAT) + ";", "=" + (this.IsPtpMovement(krlMovementScript) ? this.StartPDAT : this.StartLDAT) + ";");
            }
        }

        private bool GetAdditionalMovementInformation(string krlStartMovementScript, string krlTargetMovementScript)
        {
            // Everything depends on the start script naming exactly one point; without it nothing
            // else is read and the constructor builds no reversed text.
            if (this.GetStartPosition(krlStartMovementScript))
            {
                // Velocities and the help point come from the target script, blending and the
                // global flag from the start script.
                this.GetVelCp(krlTargetMovementScript);
                this.GetVelPtp(krlTargetMovementScript);
                this.StartPDAT = this.GetPDAT(krlStartMovementScript);
                this.StartLDAT = this.GetLDAT(krlStartMovementScript);

                // Target names are read from the target script, so the replacements in
                // BuildReverseScript exchange the target name for the start name.
                this.TargetPDAT = this.GetPDAT(krlTargetMovementScript);
                this.TargetLDAT = this.GetLDAT(krlTargetMovementScript);

                this.GetHelpPosition(krlTargetMovementScript);
                this.GetBlending(krlStartMovementScript);
                this.GetIsPointGlobal(krlStartMovementScript);
                return true;
            }

            return false;
        }

        private void GetBlending(string krlStartMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlStartMovementScript, this.GetBlendingPattern, SplineReversingBase.regexOptions);

            // True only for exactly one occurrence; zero or repeated markers give false.
            this.WithBlending = matches.Count == 1;
        }

        private void GetHelpPosition(string krlStartMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlStartMovementScript, this.GetHelpPositionPattern, SplineReversingBase.regexOptions);
            // Leaves HelpPosition unchanged when the entry is missing or repeated.
            if (matches.Count == 1 && matches[0].Groups.Count == 2)
            {
                this.HelpPosition = matches[0].Groups[1].Value;
            }
        }

        private void GetIsPointGlobal(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.GetGlobalPointInfoPattern, SplineReversingBase.regexOptions);
            this.IsGlobal = matches.Count == 1;
        }

        private string GetLDAT(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.GetLdatPattern, SplineReversingBase.regexOptions);
            if (matches.Count != 1 || matches[0].Groups.Count != 2)
            {
                // Fallback name; if start and target both fall back, the replacements in
                // BuildReverseScript leave the text unchanged.
                return "DEFAULT";
            }

            return matches[0].Groups[1].Value;
        }

        private string GetPDAT(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.GetPdatPattern, SplineReversingBase.regexOptions);
            if (matches.Count != 1 || matches[0].Groups.Count != 2)
            {
                return "DEFAULT";
            }

            return matches[0].Groups[1].Value;
        }

        private bool GetStartPosition(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.GetPositionPattern, SplineReversingBase.regexOptions);
            if (matches.Count == 1 && matches[0].Groups.Count == 2)
            {
                // This value replaces every point reference the builders write.
                this.StartPosition = matches[0].Groups[1].Value;
                return true;
            }

            return false;
        }

        private void GetVelCp(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.GetVelCpPattern, SplineReversingBase.regexOptions);
            if (matches.Count == 1 && matches[0].Groups.Count == 2)
            {
                this.VelCp = matches[0].Groups[1].Value;
            }
        }

        private void GetVelPtp(string krlMovementScript)
        {
            MatchCollection matches = Regex.Matches(krlMovementScript, this.GetVelPtpPattern, SplineReversingBase.regexOptions);
            if (matches.Count == 1 && matches[0].Groups.Count == 2)
            {
                this.VelPtp = matches[0].Groups[1].Value;
            }
        }

        private string RebuildToLinScript(string krlMovementScript)
        {
            // Behalten wir die Bewegungsart in der Quell-Datei bei,
            // so spiegeln wird die Bahn.
            this.KrlScriptForReversePath = string.Empty;
            List<string> krlCodeFragments = new List<string>();
            StringBuilder sb = new StringBuilder();

            // A CIRC movement is rebuilt as SLIN through its own pattern, dropping the help point.
            if (this.IsCircMovement(krlMovementScript))
            {
                MatchCollection matches = Regex.Matches(krlMovementScript, this.CircReBuildReverseScriptPatern, SplineReversingBase.regexOptions);
                this.RebuildReverseScriptForCirc(ref krlCodeFragments, matches);
            }
            else
            {
                // PTP and SPL reuse their build patterns; LIN alone uses the rebuild pattern,
                // whose extra groups expose the IlfCommand value and inner ;ENDFOLD.
                MatchCollection matches = Regex.Matches(krlMovementScript, this.IsPtpMovement(krlMovementScript) ? this.PtpBuildReverseScriptPatern : this.IsLinMovement(krlMovementScript) ? this.LinReBuildReverseScriptPatern : this.SplBuildReverseScriptPatern, SplineReversingBase.regexOptions);

                // Only LIN needs a type change, to SPL; PTP and SPL are re-emitted with their own
                // point in the same slots.
                if (this.IsLinMovement(krlMovementScript))
                {
                    this.ReBuilddReverseScriptForLin(ref krlCodeFragments, matches);
                }
                else
                {
                    this.BuildReverseScriptForLinPtpSpl(ref krlCodeFragments, matches);
                }
            }

            // Empty when the chosen pattern did not match exactly once.
            return AssembledCode(krlCodeFragments, sb);
        }
    }
}
