namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Identifies who accesses memory or runs a statement; access rules decide by its kind.
    /// </summary>
    public interface IRequester
    {
    }
}
