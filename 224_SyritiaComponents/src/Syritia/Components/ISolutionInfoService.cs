namespace Syritia.Components
{
    /// <summary>
    /// Gives the metadata of the open solution or of a named one.
    /// </summary>
    public interface ISolutionInfoService
    {
        ISolutionInfo GetMetadata();

        ISolutionInfo GetMetadata(string solutionName);
    }
}
