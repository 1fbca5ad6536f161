using System;
using System.Collections.Generic;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes a KRC variable.
    /// </summary>
    public interface IKrcVariable : IIOSignal, IEquatable<IKrcVariable>
    {
        /// <summary>
        /// Gets the comment of the variable.
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// Gets the name of the data type of the variable.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Gets thr KRL display path.
        /// </summary>
        string DisplayPath { get; }

        /// <summary>
        /// Gets a value indicating whether the variable is a global variable.
        /// </summary>
        bool IsGlobal { get; }

        /// <summary>
        /// Gets a value indicating whether the variable is an array.
        /// </summary>
        bool IsArray { get; }

        /// <summary>
        /// Gets the type of List elements.
        /// </summary>
        string ArrayElementType { get; }

        /// <summary>
        /// Gets the indices of the array variable. It's empty if the variable is not an array; null if not applicable.
        /// </summary>
        IList<int> ArrayIndices { get; }

        /// <summary>
        /// Gets a value indicating whether the variable is read only.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the uri to jump directly to the variable within KrlEditor.
        /// </summary>
        Uri JumpUri { get; }

        /// <summary>
        /// Gets the original KRC variable, if this variable was split by the KrcVariableService.
        /// </summary>
        IKrcVariable SplittedFrom { get; }

        /// <summary>
        /// Gets the name of the file this variable was parsed from (displayName).
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Sets the IODirection. When setting the IODirection do not fire any events like SignalConnection.ConnectableSignal "ConnectionDirectionChanged".
        /// </summary>
        /// <param name="direction">The new direction.</param>
        /// <param name="raiseChangedEvent">determine whether the true .ConnectedSignal.ConnectionDirectionChanged event should be raised or not.</param>
        void SetIODirection(IOType direction, bool raiseChangedEvent);
    }
}
