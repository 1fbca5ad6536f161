namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Specifies the type of the component.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// The type could not be specified.
        /// </summary>
        Unknown,

        /// <summary>
        /// The component is a <see cref="TelveVo.Create3D.IRobot"/>.
        /// </summary>
        Robot,

        /// <summary>
        /// The component is a roboter positioner.
        /// </summary>
        RoboterPositioner,

        /// <summary>
        /// The component is a workpiece positioner.
        /// </summary>
        WorkpiecePositioner,

        /// <summary>
        /// The component is a conveyor.
        /// </summary>
        Conveyor
    }
}
