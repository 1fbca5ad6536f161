namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>   The log output line. </summary>
    public class LogOutputLine
    {
        /// <summary>   The parent point index. </summary>
        public int ParentPointIndex;

        /// <summary>   The child as parent line. </summary>
        public int ChildAsParentLineNumber;

        /// <summary>   The no movement line number. </summary>
        public int NoMovementLineNumber;

        /// <summary>   The parent trigger index. </summary>
        public int ParentTriggerIndex;

        /// <summary>   The parent step index. </summary>
        public int ParentStepIndex;

        /// <summary>   The ilf provider. </summary>
        public string IlfProvider;

        /// <summary>   The expression. </summary>
        public string Expression;
    }

    /// <summary>   Information about the log. </summary>
    public class LogInfo
    {
        /// <summary>   The top level fold index. </summary>
        public int topLevelFoldIndex;

        /// <summary>   Zero-based index of the top level parent line number. </summary>
        public int topLevelParentLineNumber;

        /// <summary>   Zero-based index of the trigger. </summary>
        public int triggerIndex;
    }
}
