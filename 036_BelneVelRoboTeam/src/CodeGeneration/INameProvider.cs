namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Gives the name an object gets in the controller files.
    /// </summary>
    public interface INameProvider<in T>
    {
        string GetName(T domainObject, params object[] parameters);
    }
}
