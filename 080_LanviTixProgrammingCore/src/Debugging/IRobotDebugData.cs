using System;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;

namespace LanviTix.ProgrammingCore.Debugging
{
    /// <summary>
    /// Live controller values of a simulated robot used by debugging views.
    /// </summary>
    public interface IRobotDebugData
    {
        /// <summary>
        /// Occurs when at least one property of IRobotDebugData changed.
        /// </summary>
        event EventHandler Tick;

        /// <summary>
        /// Occurs when the position changed.
        /// </summary>
        event EventHandler PositionChanged;

        /// <summary>
        /// Occurs when the AXIS changed.
        /// </summary>
        event EventHandler AxesChanged;

        /// <summary>
        /// Occurs when the current frame of the tool changed.
        /// </summary>
        event EventHandler ToolFrameChanged;

        /// <summary>
        /// Occurs when the number of the tool changed.
        /// </summary>
        event EventHandler ToolNumberChanged;

        /// <summary>
        /// Occurs when frame of the base changed.
        /// </summary>
        event EventHandler BaseFrameChanged;

        /// <summary>
        /// Occurs when the number of the base changed.
        /// </summary>
        event EventHandler BaseNumberChanged;

        /// <summary>
        /// Occurs when the IpoMode changed.
        /// </summary>
        event EventHandler IpoModeChanged;

        /// <summary>
        /// Occurs when the load data changed.
        /// </summary>
        event EventHandler LoadChanged;

        /// <summary>
        /// Gets the MemoryManager responsible for KRL variables.
        /// </summary>
        IMemoryManager MemoryManager { get; }

        /// <summary>
        /// Gets the current 6D position.
        /// </summary>
        IE6Pos Position { get; }

        /// <summary>
        /// Gets the current 6D axis position.
        /// </summary>
        IE6Axis Axes { get;}

        /// <summary>
        /// Gets the current coordinate setting of the current tool in XYZ,ABC notation.
        /// </summary>
        IFrame ToolFrame { get; }

        /// <summary>
        ///  Gets the current tool number by TOOL_NO.
        /// </summary>
        int ToolNumber { get; }

        /// <summary>
        /// Gets the current base frame.
        /// </summary>
        IFrame BaseFrame { get; }

        /// <summary>
        ///  Gets the current base number by BASE_NO.
        /// </summary>
        int BaseNumber { get; }

        /// <summary>
        /// Gets the IpoMode.
        /// </summary>
        string IpoMode { get; }

        /// <summary>
        /// Gets the current load data.
        /// </summary>
        ILoadData Load { get; }

        /// <summary>
        /// Gets the current Tool name.
        /// </summary>
        string SimToolName { get; }

        /// <summary>
        /// Gets the current Base name.
        /// </summary>
        string SimBaseName { get; }

    }
}
