using BelneVel.Editors.Krl;
using System;
using System.Collections.Generic;
using System.Windows;
using TelveVo.Create3D;
using IManagedProgram = LanviTix.ProgrammingCore.Programs.IManagedProgram;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines the object seen within the Robot Programming Language Editor.
    /// </summary>
    public interface IKrlTeachContext
    {
        /// <summary>
        /// Raised when the context data has been changed.
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// Raised when the context is ready for use.
        /// </summary>
        event EventHandler Activated;

        /// <summary>
        /// Raised when the context ends to be ready for use.
        /// </summary>
        event EventHandler Deactivated;

        /// <summary>
        /// Gets the target robot of <see cref="ActiveProgram"/>.
        /// </summary>
        IRobotController RobotController { get; }

        /// <summary>
        /// Gets the program that is currently being edited in the KRL viewer.
        /// </summary>
        IManagedProgram ActiveProgram { get; }

        /// <summary>
        /// Gets the KRL editor instance that is related to <see cref="ActiveProgram"/>.
        /// </summary>
        BelneVel.Editors.Krl.KrlEditor ActiveEditor { get; }

        /// <summary>
        /// Gets a value indicating whether or not the KRL code in <see cref="ActiveEditor"/> is unchanged
        /// and <see cref="ActiveProgram"/> still contains the same code as when selecting the program in the program IDE.
        /// </summary>
        bool IsSynchronizedWithKrlModule { get; }

        /// <summary>
        /// Gets the KRL module instance created from the source code of within <see cref="ActiveProgram"/>.
        /// </summary>
        BelneVel.Krl2.Contracts.IKrlModule KrlModule { get; }

        /// <summary>
        /// Gets a value indicating whether or not the KRL module within <see cref="ActiveProgram"/> was protected,
        /// i.e. can't be edited as source code, only as machine code in the KrlViewer.
        /// </summary>
        bool IsKrlReadOnly { get; }

        /// <summary>
        /// Gets a cache for ICollections and their changes. As they are for performance only, they don't have to be synced by RoboProHMI.
        /// </summary>
        IDictionary<string, object> Cache { get; }

        /// <summary>
        /// Sets the current active editor and related program.
        /// </summary>
        void SetActiveEditor( BelneVel.Editors.Krl.KrlEditor editor, IManagedProgram program );
    }
}
