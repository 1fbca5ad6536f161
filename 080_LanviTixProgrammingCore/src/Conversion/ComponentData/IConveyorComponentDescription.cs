namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Represents a description of a conveyor component that is related to an
    /// IProgramConversionContext.
    /// </summary>
    public interface IConveyorComponentDescription : IComponentDescription
    {
    }
}
