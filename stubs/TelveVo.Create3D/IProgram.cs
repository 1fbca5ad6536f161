// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IProgram : IPropertyContainer
    {
        string Name { get; set; }
        bool IsPublic { get; set; }
        bool IsSystem { get; }
        bool IsValid { get; }
        IExecutor Executor { get; }
        IRoutine MainRoutine { get; }
        IList<IRoutine> Routines { get; }
        IList<IPositionFrame> Positions { get; }
        event EventHandler ObjectInvalidated;
        event EventHandler<RoutineAddedEventArgs> RoutineAdded;
        event EventHandler<RoutineRemovingEventArgs> RoutineRemoving;
        event EventHandler<PositionFrameAddedEventArgs> PositionAdded;
        event EventHandler<PositionFrameRemovingEventArgs> PositionRemoving;
        IRoutine AddRoutine(string name);
        void RemoveRoutine(IRoutine routine);
        IPositionFrame CreatePosition(string name);
        IPositionFrame GetOrCreatePosition(string name);
        void DeletePosition(IPositionFrame position);
        void ClearPositions();
        IEnumerable<IStatement> GetAllStatements();
        IProperty GetProperty(string name);
        IProperty EnsureProperty<T>(string name);
        T GetPropertyValue<T>(string name, T defaultValue);
        IProperty SetPropertyValue(string name, object value);
        void RemoveProperty(string name);

        /// <summary>Whether the program's positions stay put in the world when their base moves.</summary>
        bool IsPositionsLockedToWorld { get; }
    }
}
