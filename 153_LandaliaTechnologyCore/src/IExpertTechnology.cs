namespace Landalia.TechnologyCore
{
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// A technology that recognises its own commands in KRL code that has no inline-form fold.
    /// </summary>
    public interface IExpertTechnology : ITechnology
    {
        /// <summary>Gets how many statements from the given one on belong to a command of the technology.</summary>
        TechnologyInfo GetTechnologyInfo(IKrlStatement statement);
    }
}
