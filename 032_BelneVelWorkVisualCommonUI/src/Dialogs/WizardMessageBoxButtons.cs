namespace BelneVel.WorkVisualCommonUI
{
    /// <summary>Buttons of the message box a validation shows.</summary>
    public enum WizardMessageBoxButtons
    {
        OK
    }
}
