namespace BelneVel.Krl
{
    /// <summary>
    /// Jump statement; Id holds the label name as plain text.
    /// </summary>
    public class Goto : InstructionFlow
    {
        #region Properties (1)

        public string Id { get; set; }

        #endregion Properties
    }
}
