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
    public class SplBlockMotionPathReversing
    {
        private readonly string GetLandaliaAnglePattern = "Landalia.Angle";
        private readonly string GetSplineBeginPattern = "((?>;FOLD SPLINE|;FOLD PTP SPLINE) .*?;ENDFOLD.*?;ENDFOLD)";
        private readonly string GetSplineMovementsListRegexPattern = "((?>;FOLD SPTP|;FOLD SCIRC|;FOLD SPL|;FOLD SLIN) .*?;ENDFOLD.*?;ENDFOLD)";
        /// <summary>
        /// Filled only by BuildReversedScript and never cleared, so each instance must build its reversed
        /// script once.
        /// </summary>
        private readonly List<string> krlReversMovementScript = new List<string>();
        private const RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        /// <summary>
        /// Initializes a new instance of the <see cref="SplBlockMotionPathReversing"/> class.
        /// </summary>
        /// <param name="splineBlock">CAD SPL Krl Skript.</param>
        public SplBlockMotionPathReversing(string splineBlock)
        {
            this.State = ReverseError.None;
            this.KrlScriptForOriginalPath = splineBlock;
            this.GetSplineBegin(splineBlock);
            this.GetSplineEnd();
            List<string> movementsInSplBlock = this.GetSplineMovementsList(splineBlock);
            this.Processing(movementsInSplBlock);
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
        /// Gets KRL-Code der rechts gesicherten Bahn.
        /// </summary>
        public string KrlScriptForReversePath { get; protected set; }

        /// <summary>
        /// Gets einstellung für den Fehlerhandler im Eingabefenster.
        /// </summary>
        public ReverseError State { get; private set; }

        /// <summary>
        /// Gets or sets DAT-Name des Punktes in der Quell-Datei. (Ist der Selbe wie die
        /// Knotenpunkt-Datei nur mit anderer Extension.).
        /// </summary>
        protected string LDAT { get; set; }

        /// <summary>
        /// Gets or sets DAT-Name des Punktes in der Quell-Datei. (Ist der Selbe wie die
        /// Knotenpunkt-Datei nur mit anderer Extension).
        /// </summary>
        protected string PDAT { get; set; }

        /// <summary>
        /// Gets or sets Wie in KRL formulierter Anfangs-SPLINE-Block.
        /// </summary>
        protected string SplineBegin { get; set; }

        /// <summary>
        /// Gets or sets Wie in KRL formulierter End-SPLINE-Block.
        /// </summary>
        protected string SplineEnd { get; set; }

        /// <summary>
        /// Gets or sets Wie in KRL formulierter Punkt in der Quell-Datei.
        /// </summary>
        protected string StartPosition { get; set; }

        /// <summary>
        /// Gets or sets Verfahrgeschwindigkeit der CP-Bahn in der Quell-Datei.
        /// </summary>
        protected string VelCp { get; set; }

        /// <summary>
        /// Gets or sets Verfahrgeschwindigkeit der PTP-Bahn in der Quell-Datei.
        /// </summary>
        protected string VelPtp { get; set; }

        /// <summary>
        /// Gets or sets Einstellung Blending für gesicherte Bahn in der Quell-Datei.
        /// </summary>
        protected bool WithBlending { get; set; }

        /// <summary>
        /// Returns true as soon as any movement in the list matches the angle pattern.
        /// </summary>
        private bool CircByAngleUsed(List<string> krlMovementScript)
        {
            for (int i = 0; i < krlMovementScript.Count; i++)
            {
                // Any hit in a movement counts; a movement containing the text more than once is
                // treated as angle based as well.
                MatchCollection matches = Regex.Matches(krlMovementScript[i], this.GetLandaliaAnglePattern, SplBlockMotionPathReversing.regexOptions);
                if (matches.Count >= 1)
                {
                    return true;
                }
            }

            return false;
        }

        private void GetSplineBegin(string splineBlock)
        {
            MatchCollection matches = Regex.Matches(splineBlock, this.GetSplineBeginPattern, SplBlockMotionPathReversing.regexOptions);
            // SplineBegin stays null when the block has no begin fold or more than one, and a null
            // item then appends nothing.
            if (matches.Count == 1 && matches[0].Groups.Count > 1)
            {
                this.SplineBegin = matches[0].Groups[1].Value;
            }
        }

        private void GetSplineEnd()
        {
            // The end fold is always written fresh with the platform line break instead of being
            // taken from the input.
            this.SplineEnd = ";FOLD ;%{H}" + System.Environment.NewLine + "ENDSPLINE" + System.Environment.NewLine + ";ENDFOLD" + System.Environment.NewLine + ";ENDFOLD ENDSPLINE ;%{V}";
        }

        private List<string> GetSplineMovementsList(string splineBlock)
        {
            List<string> movementsInSplBlock = new List<string>();
            // Singleline lets each lazy match span lines; the two ENDFOLD markers in the pattern
            // take the inner and outer fold of one movement.
            MatchCollection matches = Regex.Matches(splineBlock, this.GetSplineMovementsListRegexPattern, SplBlockMotionPathReversing.regexOptions);
            for (int iKrlCodePassage = 0; iKrlCodePassage < matches.Count; iKrlCodePassage++)
            {
                movementsInSplBlock.Add(matches[iKrlCodePassage].Value);
            }

            return movementsInSplBlock;
        }

        private void Processing(List<string> MovementInSplineBlock)
        {
            StringBuilder sb = new StringBuilder();
            // A single movement that mentions an angle blocks reversing of the whole block,
            // because such an arc cannot be mirrored by swapping point names.
            if (!this.CircByAngleUsed(MovementInSplineBlock))
            {
                this.BuildReversedScript(MovementInSplineBlock, ref sb);
            }
            else
            {
                this.State = ReverseError.CIRCWITHANGLEINCLUDED;
                // On that path the output equals the input, so callers must check State to tell an
                // unchanged block from a reversed one.
                this.KrlScriptForReversePath = this.KrlScriptForOriginalPath;
                return;
            }

            this.KrlScriptForReversePath = sb.ToString();
        }

        private void BuildReversedScript(List<string> MovementInSplineBlock, ref StringBuilder sb)
        {
            if (sb == null)
            {
                throw new System.ArgumentNullException("sb");
            }

            // Only blocks with at least two movements are reversed; a single movement is copied as
            // it stands between begin and end, and an empty list leaves the builder empty.
            if (MovementInSplineBlock.Count > 1)
            {
                this.krlReversMovementScript.Add(this.SplineBegin);
                this.krlReversMovementScript.Add(System.Environment.NewLine);
                // The last movement becomes the first of the reversed block and is rebuilt on its
                // own, since it has no predecessor whose data could be carried over.
                SplineReversingBase firstSplBlock = new SplineReversingBase(MovementInSplineBlock[MovementInSplineBlock.Count - 1]);
                this.krlReversMovementScript.Add(firstSplBlock.KrlScriptForReversePath);
                // Walks the pairs from the end backwards: with four movements i runs 4, 3, 2 and
                // builds the pairs (2,3), (1,2), (0,1), each emitting the earlier movement's code
                // with the later one's point names.
                for (int i = MovementInSplineBlock.Count; i > 1; i--)
                {
                    SplineReversingBase splineReversings = new SplineReversingBase(MovementInSplineBlock[i - 2], MovementInSplineBlock[i - 1]);
                    this.krlReversMovementScript.Add(splineReversings.KrlScriptForReversePath);
                }

                this.krlReversMovementScript.Add(this.SplineEnd);

                foreach (string item in this.krlReversMovementScript)
                {
                    sb.Append(item);
                }
            }
            else if (MovementInSplineBlock.Count > 0)
            {
                sb.Append(this.SplineBegin);
                sb.Append(System.Environment.NewLine);
                foreach (string item in MovementInSplineBlock)
                {
                    sb.Append(item);
                }

                sb.Append(System.Environment.NewLine);
                sb.Append(this.SplineEnd);
            }
        }
    }
}
