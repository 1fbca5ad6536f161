namespace BelneVel.AFApplicationCore.Contracts
{
using System.Collections.Generic;
using OptionHandling.DataContracts;

/// <summary>
/// Lists, reads, writes and activates option profiles.
/// </summary>
public interface IOptionProfileSelector
{
    /// <summary> Gets option profile. </summary>
    /// <returns> The option profile. </returns>
    OptionProfile GetProfileFromConfig();

    /// <summary> Get option profiles. </summary>
    /// <returns> The profiles. </returns>
    IEnumerable<OptionProfile> GetProfiles();

    /// <summary> Loads the profile. If an error occurs, the employment of default profile Standard is applied. </summary>
    /// <param name="profile"> The profile. </param>
    void SetProfile(OptionProfile profile);

    /// <summary> Writes profile. </summary>
    /// <param name="profile"> The profile. </param>
    void WriteProfileToConfig(OptionProfile profile);

    /// <summary>
    /// The overloads differ in whether a project is reopened and whether a restart is skipped.
    /// </summary>
    void ActivateNewProfile(OptionProfile profile);

    void ActivateNewProfile(OptionProfile profile, string openProject);

    /// <summary>
    /// noRestartRequired lets the profile be activated without restarting the application.
    /// </summary>
    void ActivateNewProfile(OptionProfile profile, bool noRestartRequired, string openProject);
}
}
