namespace Landalia.Projector.Commands.CreateSample
{
    /// <summary>
    /// The file format of a sample cell model.
    /// </summary>
    public enum OutputType
    {
        Json,
        Proto
    }
}
