namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    /// <summary>
    /// None is 0, and therefore the default value of a field.
    /// </summary>
    public enum TargetState
    {
        None,
        Active,
        Canceled,
        Failed,
        Successfull,
        Busy,
        Ok,
        Error,
        Success,
        Failure,
        Unknown,
        Inactive,

        /// <summary>The target's package was deployed (the scripting API's name for <see cref="Success"/>).</summary>
        Deployed = Success
    }
}
