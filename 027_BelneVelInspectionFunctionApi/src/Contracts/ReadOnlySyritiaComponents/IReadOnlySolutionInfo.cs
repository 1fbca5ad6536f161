namespace BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents
{
    using Syritia.Components;

    /// <summary>
    /// Read-only view over the metadata of a solution: the getters of <see cref="ISolutionInfo"/>,
    /// while setters, Save and SetExtendedInfo are refused.
    /// </summary>
    public interface IReadOnlySolutionInfo : ISolutionInfo
    {
    }
}
