namespace BelneVel.AtomsServices.Deployment
{
    #region using directives

    using System;

    #endregion

    /// <summary>
    /// This is a Flags enum: values must stay powers of two so they combine, and None is 0.
    /// </summary>
    [Flags]
    public enum DeploymentCommandParameters
    {
        None = 0,
        AutoNextEnabled = 1,
        ShiftPressed = 2,
        // Name used by the robot exchange: a plain deployment, no option set.
        Deploy = None,
    }
}
