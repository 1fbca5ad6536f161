namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// None is 0, the default; the other members are 1 and 2.
    /// </summary>
    public enum MergeCommandParameters
    {
        None = 0,
        CompleteForDeployment = 1,
        CompleteSilent = 2,
        // Name used by the ProjectMerge code for a merge the deployment started.
        CalledFromDeployment = CompleteForDeployment,
        // Used by the robot exchange: a merge of a controller's active project into the template
        // project, whose dialog warns about renamed objects.
        RenameWarningText = 3,
    }
}
