namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A real builder that already holds a value and can still be changed in either format.
    /// </summary>
    public interface IConstantRealBuilder : IConstantRealBuilderNormal, IConstantRealBuilderScientific
    {
    }
}
