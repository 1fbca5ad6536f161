/*
 * Derives a reversed KRL motion script from one or two fold scripts and exposes it alongside the
 * script it came from. Each constructor first reads the start point name, which gates everything
 * else. If exactly one name is found, it collects data-set names, the help point and the blending,
 * APX and global flags through single-match regex lookups, then builds the result. With two
 * scripts, the target move is reversed toward the start point and its data-set names are swapped
 * for the start's; with one script, a CIRC move is rebuilt as LIN.
 */
namespace BelneVel.Editors.Common.Reversing
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    public abstract class PathReversingBase
    {
        /// <summary>
        /// Singleline lets .*? run across line breaks inside a fold; IgnoreCase applies to every
        /// lookup here, including the move-type markers.
        /// </summary>
        protected const RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        protected readonly string GetApxPattern = "Landalia.APXEnabled=True";

        protected readonly string GetBlendingPattern = "Landalia.BlendingEnabled=True";

        protected readonly string GetGlobalPointInfoPattern = "Landalia.IsGlobalPoint=True";

        /// <summary>
        /// The lazy group stops at the first semicolon, so the captured name excludes it; the other
        /// name and velocity patterns work the same way.
        /// </summary>
        protected readonly string GetHelpPositionPattern = "Landalia.HelpPointName=(.*?);";

        protected readonly string GetLdatPattern = "Landalia.MoveDataName=(.*?);";

        protected readonly string GetPdatPattern = "Landalia.MoveDataPtpName=(.*?);";

        protected readonly string GetPositionPattern = "Landalia.PointName=(.*?);";

        protected readonly string GetVelCpPattern = "Landalia.VelocityPath=(.*?);";

        protected readonly string GetVelPtpPattern = "Landalia.VelocityPtp=(.*?);";

        /// <summary>
        /// The original path is the target script; the reverse is built from the target text but
        /// uses point, blending and APX values read from the start script.
        /// </summary>
        protected PathReversingBase(string krlStartMovementScript, string krlTargetMovementScript)
        {
            KrlScriptForOriginalPath = krlTargetMovementScript;
            if (GetAdditionalMovementInformation(krlStartMovementScript, krlTargetMovementScript))
            {
                KrlScriptForReversePath = BuildReverseScript(krlTargetMovementScript);
            }
        }

        /// <summary>
        /// The same script serves as start and target, so the start and target data-set names are
        /// equal; RebuildToLinScript does no renaming.
        /// </summary>
        protected PathReversingBase(string krlStartMovementScript)
        {
            KrlScriptForOriginalPath = krlStartMovementScript;
            if (GetAdditionalMovementInformation(krlStartMovementScript, krlStartMovementScript))
            {
                KrlScriptForReversePath = RebuildToLinScript(krlStartMovementScript);
            }
        }

        /// <summary>
        /// Matches from ;FOLD SPLINE through ;ENDFOLD ENDSPLINE ;%{V} across lines; IsSplineBlock
        /// accepts only a single such block.
        /// </summary>
        public string IsSplineBlockPattern
        {
            get
            {
                return @";FOLD SPLINE .*?;ENDFOLD ENDSPLINE ;%{V}";
            }
        }
        
        public string IsSplinePtpBlockPattern
        {
            get
            {
                return @";FOLD SPLINE PTP .*?;ENDFOLD ENDSPLINE ;%{V}";
            }
        }

        public string KrlScriptForOriginalPath { get; protected set; }

        /// <summary>
        /// Stays null if the start script has no single PointName entry, and is empty when the move
        /// type is not recognized or its fold pattern does not match.
        /// </summary>
        public string KrlScriptForReversePath { get; protected set; }

        protected abstract string CircBuildReverseScriptPatern { get; }

        protected abstract string CircReBuildReverseScriptPatern { get; }

        /// <summary>
        /// Set only when the target has exactly one HelpPointName entry; otherwise it keeps its
        /// earlier value, null on a fresh object, and a null fragment adds nothing when assembled.
        /// </summary>
        protected string HelpPosition { get; set; }

        protected abstract string IsCircMovementPattern { get; }

        protected abstract string IsLinMovementPattern { get; }

        protected abstract string IsPtpMovementPattern { get; }

        protected bool IsGlobal { get; set; }

        protected abstract string LinBuildReverseScriptPatern { get; }

        protected string StartLDAT { get; set; }

        protected string StartPDAT { get; set; }

        /// <summary>
        /// Point name from the start script; finding exactly one is the precondition for building
        /// any reverse script.
        /// </summary>
        protected string StartPosition { get; set; }

        protected string TargetLDAT { get; set; }

        protected string TargetPDAT { get; set; }

        protected abstract string PtpBuildReverseScriptPatern { get; }

        protected string VelCp { get; set; }

        protected string VelPtp { get; set; }

        protected bool WithApx { get; set; }

        /// <summary>
        /// Read from the start script; true only for exactly one BlendingEnabled=True entry.
        /// </summary>
        protected bool WithBlending { get; set; }

        /// <summary>
        /// Appends the fragments in list order to the given builder, so any text already in it
        /// would lead the result; callers pass a fresh one.
        /// </summary>
        protected static string AssambledCode(List<string> KrlCodeFragments, StringBuilder sb)
        {
            for (int i = 0; i < KrlCodeFragments.Count; i++)
            {
                sb.Append(KrlCodeFragments[i]);
            }

            return sb.ToString();
        }

        protected bool IsCircMovement(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, this.IsCircMovementPattern, regexOptions);
            // The pattern has no groups, so Groups.Count is always 1 and the result is true only
            // when the marker occurs exactly once; zero or repeated markers mean no CIRC move.
            return mc.Count == 1 && mc[0].Groups.Count == 1;
        }

        protected bool IsLinMovement(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, this.IsLinMovementPattern, regexOptions);
            return mc.Count == 1 && mc[0].Groups.Count == 1;
        }

        protected bool IsPtpMovement(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, this.IsPtpMovementPattern, regexOptions);
            return mc.Count == 1 && mc[0].Groups.Count == 1;
        }
        
        protected bool IsSplineBlock(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, IsSplineBlockPattern, regexOptions);
            return mc.Count == 1 && mc[0].Groups.Count == 1;
        }

        protected bool IsSplinePtpBlock(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, IsSplinePtpBlockPattern, regexOptions);
            return mc.Count == 1 && mc[0].Groups.Count == 1;
        }

        protected abstract void BuildReverseScriptForCirc(ref List<string> KrlCodeFragments, MatchCollection matches);

        protected abstract void BuildReverseScriptForLinPtp(ref List<string> KrlCodeFragments, MatchCollection matches);

        protected abstract void RebuildReverseScriptForCirc(ref List<string> KrlCodeFragments, MatchCollection matches);

        /// <summary>
        /// PTP and LIN are handled before CIRC, and PTP wins when both markers are present. After
        /// assembly, the target data-set name is replaced by the start one in three contexts:
        /// between spaces, after L and before a line break, and between = and a semicolon. With
        /// TargetLDAT LDAT2 and StartLDAT LDAT1, the text ' LDAT2 ' becomes ' LDAT1 '; the name
        /// elsewhere stays untouched.
        /// </summary>
        private string BuildReverseScript(string krlMovementScript)
        {
            KrlScriptForReversePath = string.Empty;
            List<string> fragments = new List<string>();

            StringBuilder sb = new StringBuilder();

            if (IsPtpMovement(krlMovementScript) || IsLinMovement(krlMovementScript))
            {
                MatchCollection mcLinPtp = Regex.Matches(
                    krlMovementScript,
                    IsPtpMovement(krlMovementScript) ? PtpBuildReverseScriptPatern : LinBuildReverseScriptPatern,
                    regexOptions);

                this.BuildReverseScriptForLinPtp(ref fragments, mcLinPtp);

                return AssambledCode(fragments, sb).Replace(
                    ' ' + (IsPtpMovement(krlMovementScript) ? TargetPDAT + @" " : TargetLDAT + @" "), " " + (IsPtpMovement(krlMovementScript) ? StartPDAT + @" " : StartLDAT + @" ")).Replace(
                    'L' + (IsPtpMovement(krlMovementScript) ? TargetPDAT + Environment.NewLine : TargetLDAT + Environment.NewLine), 'L' + (IsPtpMovement(krlMovementScript) ? StartPDAT + Environment.NewLine : StartLDAT + Environment.NewLine))
                 .Replace('=' + (IsPtpMovement(krlMovementScript) ? TargetPDAT + ";" : TargetLDAT + ";"), "=" + (IsPtpMovement(krlMovementScript) ? StartPDAT + ";" : StartLDAT + ";"));
            }

            if (IsCircMovement(krlMovementScript))
            {
                MatchCollection mcCirc = Regex.Matches(
                    krlMovementScript,
                    CircBuildReverseScriptPatern,
                    regexOptions);

                this.BuildReverseScriptForCirc(ref fragments, mcCirc);

                return AssambledCode(fragments, sb).Replace(' ' + TargetLDAT + @" ", " " + StartLDAT + @" ").Replace('L' + TargetLDAT + Environment.NewLine, 'L' + StartLDAT + Environment.NewLine).Replace('=' + TargetLDAT + ";", "=" + StartLDAT + ";");
            }

            // No marker found exactly once: the list is empty and the result is an empty string.
            return AssambledCode(fragments, sb);
        }

        /// <summary>
        /// Returns false and sets nothing else when the start script lacks a single PointName
        /// entry. Velocities, the help point and the target data-set names come from the target;
        /// blending, APX and the global flag come from the start.
        /// </summary>
        private bool GetAdditionalMovementInformation(string krlStartMovementScript, string krlTargetMovementScript)
        {
            if (GetStartPosition(krlStartMovementScript))
            {
                GetVelCp(krlTargetMovementScript);
                GetVelPtp(krlTargetMovementScript);
                StartPDAT = GetPDAT(krlStartMovementScript);
                StartLDAT = GetLDAT(krlStartMovementScript);
                TargetPDAT = GetPDAT(krlTargetMovementScript);
                TargetLDAT = GetLDAT(krlTargetMovementScript);
                GetHelpPosition(krlTargetMovementScript);
                GetBlending(krlStartMovementScript);
                GetApx(krlStartMovementScript);
                GetIsPointGlobal(krlStartMovementScript);
                return true;
            }

            return false;
        }

        private void GetApx(string krlStartMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlStartMovementScript, GetApxPattern, regexOptions);
            // Only exactly one match counts; zero or several entries leave APX off.
            WithApx = mc.Count == 1;
        }

        private void GetBlending(string krlStartMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlStartMovementScript, GetBlendingPattern, regexOptions);
            WithBlending = mc.Count == 1;
        }

        private void GetHelpPosition(string krlStartMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlStartMovementScript, GetHelpPositionPattern, regexOptions);
            if (mc.Count == 1 && mc[0].Groups.Count == 2)
            {
                HelpPosition = mc[0].Groups[1].Value;
            }
        }

        private void GetIsPointGlobal(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, GetGlobalPointInfoPattern, regexOptions);
            IsGlobal = mc.Count == 1;
        }

        /// <summary>
        /// Falls back to DEFAULT when the name is missing or appears more than once, so the
        /// renaming in BuildReverseScript then searches for DEFAULT.
        /// </summary>
        private string GetLDAT(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, GetLdatPattern, regexOptions);
            if (mc.Count == 1 && mc[0].Groups.Count == 2)
            {
                return mc[0].Groups[1].Value;
            }

            return "DEFAULT";
        }

        private string GetPDAT(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, GetPdatPattern, regexOptions);
            if (mc.Count == 1 && mc[0].Groups.Count == 2)
            {
                return mc[0].Groups[1].Value;
            }

            return "DEFAULT";
        }

        private bool GetStartPosition(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, GetPositionPattern, regexOptions);
            if (mc.Count == 1 && mc[0].Groups.Count == 2)
            {
                StartPosition = mc[0].Groups[1].Value;
                return true;
            }

            return false;
        }

        private void GetVelCp(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, GetVelCpPattern, regexOptions);
            if (mc.Count == 1 && mc[0].Groups.Count == 2)
            {
                VelCp = mc[0].Groups[1].Value;
            }
        }

        private void GetVelPtp(string krlMovementScript)
        {
            MatchCollection mc = Regex.Matches(krlMovementScript, GetVelPtpPattern, regexOptions);
            if (mc.Count == 1 && mc[0].Groups.Count == 2)
            {
                VelPtp = mc[0].Groups[1].Value;
            }
        }
        
        /// <summary>
        /// The CIRC and LIN/PTP checks are independent, so when both markers occur, each builder
        /// can append to the same list in this order. The result is not renamed to other data sets.
        /// </summary>
        private string RebuildToLinScript(string krlMovementScript)
        {
            KrlScriptForReversePath = string.Empty;
            List<string> fragments = new List<string>();

            StringBuilder sb = new StringBuilder();

            if (IsCircMovement(krlMovementScript))
            {
                MatchCollection mcCirc = Regex.Matches(
                    krlMovementScript,
                    CircReBuildReverseScriptPatern,
                    regexOptions);

                this.RebuildReverseScriptForCirc(ref fragments, mcCirc);
            }

            if (IsPtpMovement(krlMovementScript) || IsLinMovement(krlMovementScript))
            {
                MatchCollection mcLinPtp = Regex.Matches(
                    krlMovementScript,
                    IsPtpMovement(krlMovementScript) ? PtpBuildReverseScriptPatern : LinBuildReverseScriptPatern,
                    regexOptions);

                this.BuildReverseScriptForLinPtp(ref fragments, mcLinPtp);
            }

            return AssambledCode(fragments, sb);
        }
    }
}
