namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The value of an application id, as the frame's function tables are keyed by it.
    /// </summary>
    public static class ApplicationIDExtensions
    {
        extension(ApplicationID applicationId)
        {
            public ApplicationID ApplicationIdValue => applicationId;
        }
    }
}
