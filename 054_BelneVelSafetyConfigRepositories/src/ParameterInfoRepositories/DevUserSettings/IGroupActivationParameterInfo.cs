namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    /// <summary>
    /// This interface is used to map group ids to the relevant activation parameter ids.
    /// </summary>
    public interface IGroupActivationParameterInfo
    {
        /// <summary>
        /// Gets the identifier of an activation parameter which is related to a specific group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>The activation parameter identifier or <see cref="string.Empty"/> if the related parameter cannot be found.</returns>
        string GetActivationParameterId(string groupId);
    }
}
