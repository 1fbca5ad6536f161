/*
 * Reverses the order of motion commands in a script text. GetMovementsList cuts the text into
 * fragments with one regex and classifies each fragment as a spline block, a new (S-prefixed)
 * single motion or an old single motion. It then groups runs of equal type into MotionBlock
 * entries and flags mixed kinds in ReversingState. ReverseText walks the blocks from last to first
 * and lets a per-type step append to one StringBuilder. Single motions are rebuilt pairwise by
 * NewMotionPathReversing or OldMotionPathReversing, spline folds by SplBlockMotionPathReversing,
 * and other lines are mostly written back commented out with a leading ';'.
 */
using System;
using System.Text;
using System.Windows;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BelneVel.Editors.Common.Reversing
{
    public class MotionPathReversing
    {
        #region Fields
        /// <summary>
        /// Singleline lets .*? run across line breaks so one match can cover a whole fold, while
        /// Multiline makes ^ and $ anchor at each line for the one-line fallback.
        /// </summary>
        private const RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Multiline |
                                                  RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        #region SimpleMotionsWellDefined
        private readonly String landaliaAnglePattern = "Landalia.Angle";
        private readonly String regexPatternForAnyElse = "^.*?$";
        /// <summary>
        /// The new and old patterns differ only in the S prefix of the command; both need ;%{PE}
        /// followed by two ;ENDFOLD closings.
        /// </summary>
        private readonly String regexPatternForNewMtion = @"([\ ,\t]*(?>;FOLD SLIN|;FOLD SCIRC|;FOLD SPTP) .*?;%{PE}.*?;ENDFOLD.*?;ENDFOLD)";
        private readonly String regexPatternForOldMtion = @"([\ ,\t]*(?>;FOLD LIN|;FOLD CIRC|;FOLD PTP) .*?;%{PE}.*?;ENDFOLD.*?;ENDFOLD)";
        private readonly String regexPatternForSingleMovement = @"([\ ,\t]*(?>;FOLD SLIN|;FOLD SCIRC|;FOLD SPTP|;FOLD LIN|;FOLD CIRC|;FOLD PTP) .*?;%{PE}.*?;ENDFOLD.*?;ENDFOLD)";
        /// <summary>
        /// Both spline patterns need the parent marker and the closing ';ENDFOLD ENDSPLINE ;%{V}',
        /// otherwise the fragment is not classed as a spline block.
        /// </summary>
        private readonly String regexPatternForSplineBlock = ";FOLD SPLINE .*?%CSPL_PARENT.*?;ENDFOLD ENDSPLINE ;%{V}";
        private readonly String regexPatternForSplinePtpBlock = ";FOLD PTP SPLINE .*?%CSPTP_PARENT.*?ENDFOLD ENDSPLINE ;%{V}";
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// Flags set during one ReverseText call; the mixed-motion ones come from GetMovementsList
        /// and INTERNALERROR from ProcessingSingleMotions.
        /// </summary>
        public ReverseError ReversingState { get; private set; }
        #endregion

        #region Public Methods
        public String ReverseText(String text)
        {
            // The reset must come before GetMovementsList, which already sets mixed-motion flags
            // that a later reset would wipe.
            ReversingState = ReverseError.None;

            var krlMovementScript = GetMovementsList(text);
            var sb = new StringBuilder();
            // Last block first, so the output lists blocks in reverse; i == 0 marks the block
            // written last, which gets no trailing newline.
            for (int i = krlMovementScript.Count - 1; i >= 0; i--)
            {
                // Any block containing the angle text throws away all output built so far and
                // returns an empty string.
                if (CircByAngleUsed(krlMovementScript[i].Content))
                {
                    ReversingState |= ReverseError.CIRCWITHANGLEINCLUDED;
                    return String.Empty;
                }

                var blockType = krlMovementScript[i].MotionType;
                switch (blockType)
                {
                    case BlockMotionType.IS_OLDMOTION:
                    case BlockMotionType.IS_NEWMOTION:
                        ProcessingSingleMotions(krlMovementScript[i].Content, ref sb, blockType, i == 0);
                        break;
                    case BlockMotionType.IS_SPLINEBLOCKMOTION:
                        ProcessingSplineBlockMotions(krlMovementScript[i].Content, ref sb, i == 0);
                        break;
                    case BlockMotionType.IS_NOMOTION:
                        ProcessingNoMotions(krlMovementScript, i, sb);
                        break;
                    // Blocks typed IS_UNKNOWN end up here: fragments before the first classified
                    // one, or the empty block returned for input with no fragments.
                    default:
                        ReversingState |= ReverseError.NOMOTIONSDETECTED;
                        BuildScriptsToString(krlMovementScript[i].Content, ref sb);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Trims the trailing '\r' that the line match leaves on CRLF text, because $ matches only
        /// before '\n'; this keeps AppendLine from producing a doubled carriage return.
        /// </summary>
        private static void BuildScriptsToString(List<string> krlMovementScript, ref StringBuilder sb)
        {
            if (krlMovementScript == null)
                throw new ArgumentNullException("krlMovementScript");

            if (sb == null)
                throw new ArgumentNullException("sb");

            foreach (var script in krlMovementScript)
                sb.AppendLine(script.TrimEnd('\r'));
        }
        #endregion

        #region Privat Methods
        private Boolean CircByAngleUsed(List<String> krlMovementScript)
        {
            foreach (var line in krlMovementScript)
                if (Regex.Matches(line, landaliaAnglePattern, regexOptions).Count > 0)
                    return true;

            return false;
        }
        /// <summary>
        /// Old versus new single motions sets MIXEDMOTIONSOLDNEW, and single versus spline sets
        /// MIXEDMOTIONSSINGLESPLINEBLOCK, in either direction; equal types and transitions
        /// involving IS_NOMOTION or IS_UNKNOWN set nothing.
        /// </summary>
        private void GetBlockErrorInfo(BlockMotionType prevMotionType, BlockMotionType currMotionType)
        {
            switch (prevMotionType)
            {
                case BlockMotionType.IS_NEWMOTION:
                    switch (currMotionType)
                    {
                        case BlockMotionType.IS_OLDMOTION:
                            ReversingState |= ReverseError.MIXEDMOTIONSOLDNEW;
                            break;
                        case BlockMotionType.IS_SPLINEBLOCKMOTION:
                            ReversingState |= ReverseError.MIXEDMOTIONSSINGLESPLINEBLOCK;
                            break;
                    }
                    break;
                case BlockMotionType.IS_OLDMOTION:
                    switch (currMotionType)
                    {
                        case BlockMotionType.IS_NEWMOTION:
                            ReversingState |= ReverseError.MIXEDMOTIONSOLDNEW;
                            break;
                        case BlockMotionType.IS_SPLINEBLOCKMOTION:
                            ReversingState |= ReverseError.MIXEDMOTIONSSINGLESPLINEBLOCK;
                            break;
                    }
                    break;
                case BlockMotionType.IS_SPLINEBLOCKMOTION:
                    switch (currMotionType)
                    {
                        case BlockMotionType.IS_OLDMOTION:
                        case BlockMotionType.IS_NEWMOTION:
                            ReversingState |= ReverseError.MIXEDMOTIONSSINGLESPLINEBLOCK;
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Alternatives are tried left to right at each position: first a whole spline fold, then a
        /// single-motion fold closed by two ;ENDFOLD or any fold holding ;%{PE} and 'Parameters
        /// ;%{h}', and last one line without its '\n', so blank lines become empty fragments.
        /// Because spline comes first, ';FOLD PTP SPLINE' becomes a spline block when its closing
        /// is present, not a PTP motion.
        /// </summary>
        private const String regexPattern = @"([\ ,\t]*(?>;FOLD PTP SPLINE|;FOLD SPLINE) .*?;ENDFOLD ENDSPLINE ;%{V})|([\ ,\t]*(?>;FOLD SLIN|;FOLD SCIRC|;FOLD SPTP|;FOLD LIN|;FOLD CIRC|;FOLD PTP) .*?;ENDFOLD.*?;ENDFOLD|(?>;FOLD ).*?;%{PE}.*?Parameters ;%{h}.*?;ENDFOLD.*?;ENDFOLD)|(?>^.*?$)";
        /// <summary>
        /// Groups runs of equal type in text order. For two old-motion fragments followed by one
        /// spline fragment, the type change at the third flushes the first two as an IS_OLDMOTION
        /// block and sets MIXEDMOTIONSSINGLESPLINEBLOCK; the extra final step then flushes the
        /// spline fragment as its own block.
        /// </summary>
        private List<MotionBlock> GetMovementsList(String text)
        {
            var blocks = new List<String>();

            var matches = Regex.Matches(text, regexPattern, regexOptions);
            for (int i = 0; i < matches.Count; i++)
            {
                blocks.Add(matches[i].Value);
            }

            var krlScript = new List<string>();
            var motionBlocks = new List<MotionBlock>();
            var lastMotionType = BlockMotionType.IS_UNKNOWN;
            // The value carries over between iterations, so a fragment that matches no motion
            // pattern and is not typed IS_NOMOTION joins the run of the fragment before it.
            var currentMotionType = BlockMotionType.IS_UNKNOWN;
            // The step past the last fragment adds nothing and only flushes the pending run; with
            // zero fragments it still returns one empty IS_UNKNOWN block.
            for (int i = 0; i <= matches.Count; i++)
            {
                if (i < matches.Count)
                {
                    // Spline checks come first because the single-motion patterns search the whole
                    // fragment, and the old pattern's ';FOLD PTP ' also occurs inside ';FOLD PTP
                    // SPLINE'.
                    if (Regex.Matches(blocks[i], regexPatternForSplineBlock, regexOptions).Count > 0)
                    {
                        currentMotionType = BlockMotionType.IS_SPLINEBLOCKMOTION;
                    }
                    else if (Regex.Matches(blocks[i], regexPatternForSplinePtpBlock, regexOptions).Count > 0)
                    {
                        currentMotionType = BlockMotionType.IS_SPLINEBLOCKMOTION;
                    }
                    else if (Regex.Matches(blocks[i], regexPatternForNewMtion, regexOptions).Count > 0)
                    {
                        currentMotionType = BlockMotionType.IS_NEWMOTION;
                    }
                    else if (Regex.Matches(blocks[i], regexPatternForOldMtion, regexOptions).Count > 0)
                    {
                        currentMotionType = BlockMotionType.IS_OLDMOTION;
                    }
                    else
                    {
                        if (Regex.Matches(blocks[i], regexPatternForAnyElse, regexOptions).Count == 0)
                        {
                            currentMotionType = BlockMotionType.IS_NOMOTION;
                        }
                    }

                    if (lastMotionType == BlockMotionType.IS_UNKNOWN)
                        lastMotionType = currentMotionType;
                }

                // The flushed block takes the previous run's type, which is compared with the
                // incoming type for mixed-kind flags; on the final step both are equal, so nothing
                // is flagged.
                if (lastMotionType != currentMotionType || i == matches.Count)
                {
                    GetBlockErrorInfo(lastMotionType, currentMotionType);

                    var motionBlock = new MotionBlock();
                    motionBlock.Content = new List<string>();
                    foreach (var s in krlScript)
                        motionBlock.Content.Add(s);

                    motionBlock.MotionType = lastMotionType;
                    motionBlocks.Add(motionBlock);

                    krlScript.Clear();
                }

                if (i < matches.Count)
                {
                    krlScript.Add(matches[i].Value);
                    lastMotionType = currentMotionType;
                }
            }

            return motionBlocks;
        }
        /// <summary>
        /// Writes fragments last to first, with every line of each (empty ones too) prefixed by ';'
        /// and the marker removed before ';FOLD'; lines inside a fragment keep their order.
        /// </summary>
        private static void ProcessingNoMotions(List<MotionBlock> krlMovementScript, int j, StringBuilder sb)
        {
            for (int i = krlMovementScript[j].Content.Count - 1; i >= 0; i--)
            {
                var lines = krlMovementScript[j].Content[i].SplitLines();

                foreach (var line in lines)
                    sb.Append(";" + line.Replace(MarkForFoldFound.Sign + ";FOLD", ";FOLD") + Environment.NewLine);
            }
        }
        /// <summary>
        /// The first motion fragment met from the end becomes the target and is reversed alone.
        /// Each earlier motion fragment is reversed as start against the current target and then
        /// becomes the target. For motions A, B, C in text order the output holds rev(C), rev(B,
        /// C), rev(A, B), where rev is the reversal built from those arguments. Other fragments are
        /// commented out in place, and a block with fewer than two fragments is appended unchanged.
        /// </summary>
        private void ProcessingSingleMotions(List<String> krlMovementScript, ref StringBuilder sb, BlockMotionType motionType, bool lastScript)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");

            var reverseScriptCollection = new List<String>();

            if (krlMovementScript.Count > 1)
            {
                var crawl = false;
                var firstScript = true;
                var targetpassed = String.Empty;
                for (var j = krlMovementScript.Count; j > 0; j--)
                {
                    if (!crawl && Regex.Matches(krlMovementScript[j - 1], regexPatternForSingleMovement, regexOptions).Count > 0)
                    {
                        crawl = true;
                        targetpassed = krlMovementScript[j - 1];

                        if (firstScript)
                        {
                            switch (motionType)
                            {
                                case BlockMotionType.IS_OLDMOTION:
                                    var firstMotionScriptOldType = new OldMotionPathReversing(targetpassed);
                                    reverseScriptCollection.Add(firstMotionScriptOldType.KrlScriptForReversePath);
                                    break;
                                case BlockMotionType.IS_NEWMOTION:
                                    var firstMotionScriptNewType = new NewMotionPathReversing(targetpassed);
                                    reverseScriptCollection.Add(firstMotionScriptNewType.KrlScriptForReversePath);
                                    break;
                                default:
                                    ReversingState |= ReverseError.INTERNALERROR;
                                    break;
                            }
                            reverseScriptCollection.Add(Environment.NewLine);
                            firstScript = false;
                        }
                    }
                    else if (crawl && Regex.Matches(krlMovementScript[j - 1], regexPatternForSingleMovement, regexOptions).Count > 0)
                    {
                        switch (motionType)
                        {
                            case BlockMotionType.IS_OLDMOTION:
                                var startMotionScriptOldType = new OldMotionPathReversing(krlMovementScript[j - 1], targetpassed);
                                reverseScriptCollection.Add(startMotionScriptOldType.KrlScriptForReversePath);
                                break;
                            case BlockMotionType.IS_NEWMOTION:
                                var startMotionScriptNewType = new NewMotionPathReversing(krlMovementScript[j - 1], targetpassed);
                                reverseScriptCollection.Add(startMotionScriptNewType.KrlScriptForReversePath);
                                break;
                            default:
                                ReversingState |= ReverseError.INTERNALERROR;
                                break;
                        }

                        targetpassed = krlMovementScript[j - 1];
                        reverseScriptCollection.Add(j > 1 ? Environment.NewLine : String.Empty);
                    }
                    else
                    {
                        var krlMovementScriptLines = krlMovementScript[j - 1].SplitLines();
                        foreach (var line in krlMovementScriptLines)
                        {
                            // Empty lines are dropped; the rest are commented out and lose the
                            // marker before ';FOLD'.
                            reverseScriptCollection.Add(line.Length > 0 ? (";" + line.Replace(MarkForFoldFound.Sign + ";FOLD", ";FOLD") + Environment.NewLine) : String.Empty);
                        }
                    }
                }

                foreach (var script in reverseScriptCollection)
                    sb.Append(script);
            }
            else
            {
                foreach (var script in krlMovementScript)
                    sb.Append(script);
            }

            sb.Append(!lastScript ? Environment.NewLine : String.Empty);
        }
        /// <summary>
        /// Each fold, last to first, goes through SplBlockMotionPathReversing; if that gives a null
        /// or empty script, the fold is commented out line by line instead, with empty lines
        /// dropped.
        /// </summary>
        private static void ProcessingSplineBlockMotions(List<string> krlMovementScript, ref StringBuilder sb, bool lastScript)
        {
            for (int i = krlMovementScript.Count - 1; i >= 0; i--)
            {
                var rvspl = new SplBlockMotionPathReversing(krlMovementScript[i]);

                if (String.IsNullOrEmpty(rvspl.KrlScriptForReversePath))
                {
                    var krlMovementScriptLines = krlMovementScript[i].SplitLines();
                    foreach (var line in krlMovementScriptLines)
                    {
                        sb.Append(line.Length > 0 ? (";" + line.Replace(MarkForFoldFound.Sign + ";FOLD", ";FOLD") + Environment.NewLine) : String.Empty);
                    }
                }
                else
                {
                    sb.Append(rvspl.KrlScriptForReversePath);
                    // No newline follows index 0 of the block written last, because that fold ends
                    // the output.
                    sb.Append(i > 0 || !lastScript ? Environment.NewLine : String.Empty);
                }
            }
        }
        #endregion
    }
}
