/*
 * Supplies the S-prefixed variant (SCIRC, SLIN, SPTP) of the steps PathReversingBase declares. Its
 * regex patterns cut a motion fold into captured pieces, and its builders reassemble those pieces
 * around the inherited StartPosition, HelpPosition and WithBlending values. A builder appends to
 * the caller's list only when it gets exactly one match with the expected group count; otherwise
 * the list is left as it is. MotionPathReversing uses this class for IS_NEWMOTION blocks.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BelneVel.Editors.Common.Reversing
{
    public class NewMotionPathReversing : PathReversingBase
    {
        #region Constructor
        /// <summary>
        /// ProcessingSingleMotions passes an earlier motion fragment as start and the later one in
        /// the text as target.
        /// </summary>
        public NewMotionPathReversing(String krlStartMovementScript, String krlTargetMovementScript)
            : base(krlStartMovementScript, krlTargetMovementScript)
        {
        }
        /// <summary>
        /// Used for the last motion fragment of a block, which has no later fragment to pair with.
        /// </summary>
        public NewMotionPathReversing(String krlStartMovementScript)
          : base(krlStartMovementScript)
        {
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Ten capture groups, so eleven Groups including group 0; the builder drops the two (.*?)
        /// items after 'SCIRC ' and every uncaptured .*? span.
        /// </summary>
        protected override String CircBuildReverseScriptPatern
        {
            get
            {
                return @"([\ ,\t]*;FOLD SCIRC )(.*?)( )(.*?)( Vel=.*?Landalia.PointName=).*?(; Landalia.HelpPointName=).*?(;.*?; Landalia.*?SCIRC X).*?(, X).*?( WITH.*?USE_CM_PRO_VALUES\(\d*\)).*?([\ ,\t]*;ENDFOLD)";
            }
        }
        /// <summary>
        /// Seven groups, eight including group 0; these are the pieces kept when a circular fold is
        /// rewritten as SLIN.
        /// </summary>
        protected override String CircReBuildReverseScriptPatern
        {
            get
            {
                return @"([\ ,\t]*;FOLD ).*?( Vel.*?Landalia\.PointName=).*?; .*?(Landalia\.BlendingEnabled.*?IlfCommand=).*?(;ENDFOLD).*?( WITH.*?ORI_TYPE = SORI_TYP.*?, ).*?(\$APO = SAPO.*?, ).*?(\$JERK.*?;ENDFOLD)";
            }
        }
        /// <summary>
        /// Each Is*MovementPattern value is the IlfCommand assignment for one command and contains
        /// no regex metacharacters.
        /// </summary>
        protected override String IsCircMovementPattern
        {
            get
            {
                return "IlfCommand=SCIRC";
            }
        }
        protected override String IsLinMovementPattern
        {
            get
            {
                return "IlfCommand=SLIN";
            }
        }
        protected override String IsPtpMovementPattern
        {
            get
            {
                return "IlfCommand=SPTP";
            }
        }
        /// <summary>
        /// Six groups, seven including group 0; the LIN and PTP patterns differ only in the command
        /// word.
        /// </summary>
        protected override String LinBuildReverseScriptPatern
        {
            get
            {
                return @"([\ ,\t]*;FOLD SLIN )(.*?)( Vel=.*?Landalia.PointName=).*?(; Landalia.*?SLIN X).*?( WITH.*?USE_CM_PRO_VALUES\(\d*\)).*?([\ ,\t]*;ENDFOLD)";
            }
        }
        protected override String PtpBuildReverseScriptPatern
        {
            get
            {
                return @"([\ ,\t]*;FOLD SPTP )(.*?)( Vel=.*?Landalia.PointName=).*?(; Landalia.*?SPTP X).*?( WITH.*?USE_CM_PRO_VALUES\(\d*\)).*?([\ ,\t]*;ENDFOLD)";
            }
        }
        #endregion
        /// <summary>
        /// Writes HelpPosition then StartPosition in place of the two items after 'SCIRC '. The
        /// point name and the value after ', X' become StartPosition, while the help point name and
        /// the value after 'SCIRC X' become HelpPosition. With WithBlending, ' CONT' and ' C_Spl'
        /// are added, and a line break goes before ;ENDFOLD.
        /// </summary>
        protected override void BuildReverseScriptForCirc(ref List<String> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
                throw new ArgumentNullException("KrlCodeFragments");

            if (matches == null)
                throw new ArgumentNullException("matches");

            if (matches.Count == 1 && matches[0].Groups.Count == 11)
            {
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add(HelpPosition);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithBlending ? " CONT" : String.Empty);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
                KrlCodeFragments.Add(HelpPosition);
                KrlCodeFragments.Add(matches[0].Groups[7].Value);
                KrlCodeFragments.Add(HelpPosition);
                KrlCodeFragments.Add(matches[0].Groups[8].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[9].Value);
                KrlCodeFragments.Add(WithBlending ? " C_Spl" : String.Empty);
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[10].Value);
            }
        }
        /// <summary>
        /// The item after the command word, the point name and the value after 'X' all become
        /// StartPosition; group 2 is not written back.
        /// </summary>
        protected override void BuildReverseScriptForLinPtp(ref List<String> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
                throw new ArgumentNullException("KrlCodeFragments");

            if (matches == null)
                throw new ArgumentNullException("matches");

            if (matches.Count == 1 && matches[0].Groups.Count == 7)
            {
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithBlending ? " CONT" : String.Empty);
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(WithBlending ? " C_Spl" : String.Empty);
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
            }
        }
        /// <summary>
        /// The header and the IlfCommand value become 'SLIN ', and the motion line becomes 'SLIN X'
        /// plus StartPosition, followed by the WITH, $APO and $JERK parts with the text between
        /// them dropped.
        /// </summary>
        protected override void RebuildReverseScriptForCirc(ref List<string> KrlCodeFragments, MatchCollection matches)
        {
            if (KrlCodeFragments == null)
                throw new ArgumentNullException("KrlCodeFragments");

            if (matches == null)
                throw new ArgumentNullException("matches");

            if (matches.Count == 1 && matches[0].Groups.Count > 7)
            {
                KrlCodeFragments.Add(matches[0].Groups[1].Value);
                KrlCodeFragments.Add("SLIN ");
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(WithBlending ? " CONT" : String.Empty);
                KrlCodeFragments.Add(matches[0].Groups[2].Value);
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add("; ");
                KrlCodeFragments.Add(matches[0].Groups[3].Value);
                KrlCodeFragments.Add("SLIN ");
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add(matches[0].Groups[4].Value);
                KrlCodeFragments.Add(Environment.NewLine);
                KrlCodeFragments.Add("SLIN X");
                KrlCodeFragments.Add(StartPosition);
                KrlCodeFragments.Add(matches[0].Groups[5].Value);
                KrlCodeFragments.Add(matches[0].Groups[6].Value);
                KrlCodeFragments.Add(matches[0].Groups[7].Value);
            }
        }
    }
}
