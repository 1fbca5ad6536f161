namespace BelneVel.KrcOnline.Deployment
{
    /// <summary>
    /// How a conflict without offered resolutions is to be handled.
    /// </summary>
    public enum ConflictResolutionType
    {
        None = 0,
        OmitDeployment = 1,
        GenerateCodeNew = 2
    }
}
