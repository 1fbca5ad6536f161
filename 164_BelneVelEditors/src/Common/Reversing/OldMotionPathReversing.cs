/*
 * Produces the text of a reversed KRL motion fold. Regex patterns keep the fixed parts of the
 * original fold in numbered capture groups, while point names, blending keywords and flags are
 * rewritten from values the base class has already read. The base constructor picks a pattern
 * through the overridden properties, runs Regex.Matches, and passes the collection to one of the
 * three builders. Each builder appends fragments in output order to a shared list, which the base
 * then joins. The builders append nothing unless there is exactly one match, so a fold that does
 * not fit its pattern yields an empty script.
 */
namespace BelneVel.Editors.Common.Reversing
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The pattern properties are read from inside the base constructor, before any constructor
    /// body here runs, so they return constants and must not depend on instance state.
    /// </summary>
    internal class OldMotionPathReversing : PathReversingBase
    {
        /// <summary>
        /// Single-script form: the base rebuilds a CIRC fold as a straight LIN move instead of
        /// reversing it against a target.
        /// </summary>
        public OldMotionPathReversing(string krlStartMovementScript)
            : base(krlStartMovementScript)
        {
        }

        /// <summary>
        /// Two-script form: the target fold is reversed so that it ends at the start fold's point,
        /// using the start fold's blending and APX settings.
        /// </summary>
        public OldMotionPathReversing(string krlStartMovementScript, string krlTargetMovementScript)
            : base(krlStartMovementScript, krlTargetMovementScript)
        {
        }

        protected override string CircBuildReverseScriptPatern
        {
            get
            {
                // Sixteen capture groups, so a successful match always has Groups.Count 17, as the
                // CIRC builders require. The builders replace the uncaptured lazy gaps: after the
                // first motion keyword, after PointName=, HelpPointName=, BlendingEnabled=,
                // APXEnabled= and IlfCommand=, and after the X or gX prefix. Singleline lets one
                // match span the multi-line fold.
                return @"([\ ,\t]*;FOLD )(PTP |LIN |CIRC ).*?( Vel=)(.*?)(; Landalia.PointName=).*?(; Landalia.HelpPointName=).*?(; Landalia.BlendingEnabled=).*?(; Landalia.APXEnabled=).*?(;.*?)(; IlfCommand=).*?(;.*?)(SET_CD_PARAMS)(.*?)(PTP |LIN |CIRC )(X|gX).*?([\ ,\t]*;ENDFOLD)";
            }
        }

        protected override string CircReBuildReverseScriptPatern
        {
            get
            {
                // Same text as CircBuildReverseScriptPatern, giving the CIRC-to-LIN rebuild the
                // same group numbers.
                return @"([\ ,\t]*;FOLD )(PTP |LIN |CIRC ).*?( Vel=)(.*?)(; Landalia.PointName=).*?(; Landalia.HelpPointName=).*?(; Landalia.BlendingEnabled=).*?(; Landalia.APXEnabled=).*?(;.*?)(; IlfCommand=).*?(;.*?)(SET_CD_PARAMS)(.*?)(PTP |LIN |CIRC )(X|gX).*?([\ ,\t]*;ENDFOLD)";
            }
        }

        protected override string IsCircMovementPattern
        {
            get
            {
                // Searched case-insensitively; the base treats a move as CIRC only when this text
                // occurs exactly once.
                return @"IlfCommand=CIRC";
            }
        }

        protected override string IsLinMovementPattern
        {
            get
            {
                return @"IlfCommand=LIN";
            }
        }

        protected override string IsPtpMovementPattern
        {
            get
            {
                return @"IlfCommand=PTP";
            }
        }

        protected override string LinBuildReverseScriptPatern
        {
            get
            {
                // Thirteen capture groups (Groups.Count 14) and no HelpPointName or IlfCommand
                // parts; a fold must carry PointName, BlendingEnabled and APXEnabled in that order
                // to match.
                return @"([\ ,\t]*;FOLD )(PTP |LIN |CIRC ).*?( Vel=)(.*?)(; Landalia.PointName=).*?(; Landalia.BlendingEnabled=).*?(; Landalia.APXEnabled=).*?(;.*?)(SET_CD_PARAMS)(.*?)(PTP |LIN |CIRC )(X|gX).*?([\ ,\t]*;ENDFOLD)";
            }
        }

        protected override string PtpBuildReverseScriptPatern
        {
            get
            {
                // Identical to the LIN pattern, so the base's PTP-or-LIN choice selects the same
                // regex here.
                return @"([\ ,\t]*;FOLD )(PTP |LIN |CIRC ).*?( Vel=)(.*?)(; Landalia.PointName=).*?(; Landalia.BlendingEnabled=).*?(; Landalia.APXEnabled=).*?(;.*?)(SET_CD_PARAMS)(.*?)(PTP |LIN |CIRC )(X|gX).*?([\ ,\t]*;ENDFOLD)";
            }
        }

        /// <summary>
        /// Writes a reversed CIRC fold: the help point stays the auxiliary point and the start
        /// fold's point becomes the end. With HelpPosition P5, StartPosition P1, group 15 X and
        /// blending only, the header reads CIRC P5 P1 CONT Vel=... and the motion line CIRC XP5,
        /// XP1 C_Dis C_Dis. The end point always takes the plain X prefix, whatever group 15 held.
        /// </summary>
        protected override void BuildReverseScriptForCirc(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
            {
                throw new ArgumentNullException("KrlCodeFragments");
            }

            if (matches == null)
            {
                throw new ArgumentNullException("matches");
            }

            // A match of the CIRC pattern always has 17 groups, so this is in effect a
            // single-match check; any other match count leaves the list unchanged.
            if (matches.Count == 1 && matches[0].Groups.Count == 17)
            {
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add(matches[0].Groups[2].Value);
                KrlCodeFragments.Add(HelpPosition);
                KrlCodeFragments.Add(@" ");
                KrlCodeFragments.Add(StartPosition);
                // APX takes precedence: NEAR when APX is on, otherwise CONT when blending is on,
                // otherwise no keyword.
                KrlCodeFragments.Add(WithApx ? @" NEAR" : WithBlending ? @" CONT" : string.Empty);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
                KrlCodeFragments.Add(HelpPosition);
                KrlCodeFragments.Add(matches[0].Groups[7].Value);
                KrlCodeFragments.Add(WithBlending ? "True" : "False");
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add(WithApx ? "True" : "False");
                KrlCodeFragments.Add(matches[0].Groups[9].Value);
                KrlCodeFragments.Add(matches[0].Groups[10].Value);
                // The original IlfCommand value lies in an uncaptured gap and is dropped, so the
                // value is written fresh here.
                KrlCodeFragments.Add("CIRC");
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[11].Value);
                KrlCodeFragments.Add(matches[0].Groups[12].Value);
                KrlCodeFragments.Add(matches[0].Groups[13].Value);
                KrlCodeFragments.Add(matches[0].Groups[14].Value);
                KrlCodeFragments.Add(matches[0].Groups[15].Value);
                KrlCodeFragments.Add(HelpPosition);
                // The original coordinates after the prefix are not captured, so these fragments
                // stand in their place.
                KrlCodeFragments.Add(", X");
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithApx ? @" C_Apx C_Dis" : WithBlending ? @" C_Dis C_Dis" : string.Empty);
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[16].Value);
            }
        }

        /// <summary>
        /// Writes a reversed LIN or PTP fold ending at StartPosition. With StartPosition P1, prefix
        /// X and blending only, a LIN motion line becomes LIN XP1 C_Dis C_Dis and a PTP line PTP
        /// XP1 C_Dis; with APX on, the first suffix is C_Apx instead.
        /// </summary>
        protected override void BuildReverseScriptForLinPtp(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
            {
                throw new ArgumentNullException("KrlCodeFragments");
            }

            if (matches == null)
            {
                throw new ArgumentNullException("matches");
            }

            if (matches.Count == 1 && matches[0].Groups.Count == 14)
            {
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add(matches[0].Groups[2].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithApx ? @" NEAR" : WithBlending ? @" CONT" : string.Empty);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
                KrlCodeFragments.Add(WithBlending ? "True" : "False");
                KrlCodeFragments.Add(matches[0].Groups[7].Value);
                KrlCodeFragments.Add(WithApx ? "True" : "False");
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add(matches[0].Groups[9].Value);
                KrlCodeFragments.Add(matches[0].Groups[10].Value);
                KrlCodeFragments.Add(matches[0].Groups[11].Value);
                KrlCodeFragments.Add(matches[0].Groups[12].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithApx ? @" C_Apx" : WithBlending ? @" C_Dis" : string.Empty);
                // Contains is case-sensitive, unlike the IgnoreCase match, so a lowercase lin
                // keyword gets no second C_Dis.
                KrlCodeFragments.Add(WithBlending && matches[0].Groups[2].Value.Contains("LIN") ? @" C_Dis" : string.Empty);
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[13].Value);
            }
        }

        /// <summary>
        /// Rebuilds a CIRC fold as a LIN to its own end point. Both motion keywords and the
        /// IlfCommand value become LIN, and the coordinates collapse to StartPosition. With
        /// blending only and prefix X, the motion line becomes LIN XP1 C_Dis C_Dis.
        /// </summary>
        protected override void RebuildReverseScriptForCirc(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
            {
                throw new ArgumentNullException("KrlCodeFragments");
            }

            if (matches == null)
            {
                throw new ArgumentNullException("matches");
            }

            if (matches.Count == 1 && matches[0].Groups.Count == 17)
            {
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add("LIN ");
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithApx ? @" NEAR" : WithBlending ? @" CONT" : string.Empty);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(StartPosition);
                // Group 7 follows group 5 directly, so the HelpPointName entry is left out of the
                // rebuilt fold.
                KrlCodeFragments.Add(matches[0].Groups[7].Value);
                KrlCodeFragments.Add(WithBlending ? @"True" : "False");
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add(WithApx ? @"True" : "False");
                KrlCodeFragments.Add(matches[0].Groups[9].Value);
                KrlCodeFragments.Add(matches[0].Groups[10].Value);
                KrlCodeFragments.Add("LIN");
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[11].Value);
                KrlCodeFragments.Add(matches[0].Groups[12].Value);
                KrlCodeFragments.Add(matches[0].Groups[13].Value);
                KrlCodeFragments.Add("LIN ");
                KrlCodeFragments.Add(matches[0].Groups[15].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithApx ? @" C_Apx C_Dis" : WithBlending ? @" C_Dis C_Dis" : string.Empty);
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[16].Value);
            }
        }
    }
}
