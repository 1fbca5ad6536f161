namespace BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents
{
    using Syritia.Components;

    /// <summary>
    /// A solution info service whose metadata is handed out read-only.
    /// </summary>
    public interface IReadOnlySolutionInfoService : ISolutionInfoService
    {
        IReadOnlySolutionInfo ReadOnlySolutionInfo { get; }
    }
}
