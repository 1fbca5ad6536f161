namespace LanviTix.FieldBus.Wov.Interfaces
{
    /// <summary>
    /// A project signal that stands in a connection of the project's I/O mapping (its language text is
    /// cleared when the connection goes).
    /// </summary>
    public interface IProjectConnectionSignal : IProjectSignal
    {
    }
}
