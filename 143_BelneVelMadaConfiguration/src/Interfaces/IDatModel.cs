namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Common base of the machine data (.dat) models.
    /// </summary>
    public interface IDatModel
    {
    }
}
