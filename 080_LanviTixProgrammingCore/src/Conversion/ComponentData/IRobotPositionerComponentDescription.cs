namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Represents a description of the positioner (e.g. a linear unit) that carries the robot of an
    /// IProgramConversionContext.
    /// </summary>
    public interface IRobotPositionerComponentDescription : IComponentDescription
    {
    }
}
