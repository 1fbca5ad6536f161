namespace BelneVel.AFApplicationCore.Contracts
{
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Used to bring in variables defined at user or machine scope that the current process did not
/// inherit.
/// </summary>
public interface IEnvironmentHandler
{
    /// <summary> Gets all environment variables which are not set in process scope, but are existing on user or machine scope. </summary>
    /// <param name="processVariables"> The variables of process scope. </param>
    /// <param name="userVariables"> The variables of user scope. </param>
    /// <param name="machineVariables"> The variables of machine scope. </param>
    /// <returns> A hash map of variables which are existing on user or machine scope, but not on process scope. Maps from variable name to value. </returns>
    Dictionary<string, string> GetMissingProcessEnvironmentVariables(IDictionary processVariables, IDictionary userVariables, IDictionary machineVariables);
}
}
