namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Specifies the motion execution in the simulation only.
    /// </summary>
    public enum MotionExecutionType
    {
        /// <summary>
        /// Represents motion execution via Robot Control System (RCS).
        /// </summary>
        Rcs,

        /// <summary>
        /// Represents motion execution via native 3D engine (CORE.3D).
        /// </summary>
        Integrated,

        /// <summary>
        /// Represents motion execution via real robot controller.
        /// </summary>
        Controller,
        Online,

        // Name of the other version (011): motion on the real robot controller.
        RealRobot = Controller
    }
}
