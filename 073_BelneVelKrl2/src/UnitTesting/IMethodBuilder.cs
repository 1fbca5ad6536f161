namespace BelneVel.Krl2.UnitTesting
{
    /// <summary>
    /// Produces the code text of one routine for a test module.
    /// </summary>
    public interface IMethodBuilder
    {
        string CreateCode();
    }
}
