using System;
using System.Collections.Generic;

namespace BelneVel.Debugging
{
    /// <summary>
    /// One program interpreter on the controller, such as submit or robot.
    /// </summary>
    public interface IInterpreter
    {
        /// <summary>
        /// True when the interpreter runs in a simulated system.
        /// </summary>
        bool IsSimulationSystem { get; }

        InterpreterFile SelectedProgram { get; }

        InterpreterState State { get; }

        /// <summary>
        /// The only settable member; it changes how Start steps.
        /// </summary>
        StepModes StepMode { get; set; }

        InterpreterType Type { get; }

        /// <summary>
        /// Deselecs the current selected program.
        /// </summary>
        void Deselect();

        /// <summary>
        /// Returns all available linked files.
        /// </summary>
        /// <returns>A list of linked <see cref="InterpreterFile"/> instances; otherwise empty list.</returns>
        IList<InterpreterFile> GetLinkedFiles();

        /// <summary>
        /// Returns true if the interpreter is about running, otherwise false.
        /// </summary>
        /// <returns>True if interpreter is about running, otherwise false.</returns>
        bool IsRunning();

        /// <summary>
        /// Resets the program state of the machine controller.
        /// </summary>
        void Reset();

        /// <summary>
        /// Selects a KRL program in relative path.
        /// </summary>
        /// <param name="path">The relative path.</param>
        void SelectProgram(string path);

        /// <summary>
        /// Sets the current line of the robot.
        /// </summary>
        /// <param name="line">The line in the current selected program.</param>
        void SetLine(int line);

        /// <summary>
        /// Starts or continues with the next step of the selected KRL program.
        /// </summary>
        void Start();

        /// <summary>
        /// Starts the current selected KRL program and stops at line. 1 based, line 0 == Step().
        /// </summary>
        /// <param name="lineToStop">The line of the selected program to stop the program.</param>
        void Start(int lineToStop);

        /// <summary>
        /// Stops the current selected KRL program.
        /// </summary>
        void Stop();
    }
}
