using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer;

/// <summary>
/// Interface that describes the behavior of a <see cref="IProgram"/> observer.
/// </summary>
public interface IProgramsObserver
{
    /// <summary>
    /// Occurs when a program has been added.
    /// </summary>
    event EventHandler<ProgramAddedEventArgs> ProgramAdded;

    /// <summary>
    /// Occurs when a program is being removed.
    /// </summary>
    event EventHandler<ProgramRemovingEventArgs> ProgramRemoving;

    /// <summary>
    /// Occurs when the active program has changed.
    /// </summary>
    event EventHandler<EventArgs> ActiveProgramChanged;

    /// <summary>
    /// Occurs when a property of a program has changed.
    /// </summary>
    event EventHandler<ProgramPropertyChangedEventArgs> ProgramPropertyChanged;

    /// <summary>
    /// Occurs when a program object has been invalidated.
    /// </summary>
    event EventHandler<ProgramEventArgs> ProgramObjectInvalidated;

    /// <summary>
    /// Occurs when a routine has been added.
    /// </summary>
    event EventHandler<RoutineAddedEventArgs> RoutineAdded;

    /// <summary>
    /// Occurs when a routine is being removed.
    /// </summary>
    event EventHandler<RoutineRemovingEventArgs> RoutineRemoving;

    /// <summary>
    /// Occurs when a statement has been added.
    /// </summary>
    event EventHandler<StatementAddedEventArgs> StatementAdded;

    /// <summary>
    /// Occurs when a statement is being removed.
    /// </summary>
    event EventHandler<StatementRemovingEventArgs> StatementRemoving;

    /// <summary>
    /// Occurs when a statement has been moved.
    /// </summary>
    event EventHandler<StatementMovedEventArgs> StatementMoved;

    /// <summary>
    /// Occurs when a property of a statement scope has changed.
    /// </summary>
    event EventHandler<StatementScopePropertyChangedEventArgs> StatementScopePropertyChanged;

    /// <summary>
    /// Occurs when a property of a statement has changed.
    /// </summary>
    event EventHandler<StatementPropertyChangedEventArgs> StatementPropertyChanged;

    /// <summary>
    /// Occurs when a position of a statement has changed.
    /// </summary>
    event EventHandler<StatementPositionChangedEventArgs> StatementPositionChanged;

    /// <summary>
    /// Occurs when a position has changed.
    /// </summary>
    event EventHandler<PositionChangedEventArgs> PositionChanged;

    /// <summary>
    /// Notifies that a property of a program has changed.
    /// </summary>
    IObservable<ProgramPropertyChangedEventArgs> ProgramPropertyChangedObservable { get; }

    /// <summary>
    /// Notifies that a program object has been invalidated.
    /// </summary>
    IObservable<ProgramEventArgs> ProgramObjectInvalidatedObservable { get; }

    /// <summary>
    /// Notifies that the active program has changed.
    /// </summary>
    IObservable<ActiveProgramChangedEventArgs> ActiveProgramChangedObservable { get; }

    /// <summary>
    /// Notifies that a program has been added.
    /// </summary>
    IObservable<ProgramAddedEventArgs> ProgramAddedObservable { get; }

    /// <summary>
    /// Notifies that a program is being removed.
    /// </summary>
    IObservable<ProgramRemovingEventArgs> ProgramRemovingObservable { get; }

    /// <summary>
    /// Notifies that a statement has been moved.
    /// </summary>
    IObservable<StatementMovedEventArgs> StatementMovedObservable { get; }

    /// <summary>
    /// Notifies that a statement has been added.
    /// </summary>
    IObservable<StatementAddedEventArgs> StatementAddedObservable { get; }

    /// <summary>
    /// Notifies that a statement is being removed.
    /// </summary>
    IObservable<StatementRemovingEventArgs> StatementRemovingObservable { get; }

    /// <summary>
    /// Notifies that a property of a statement has changed.
    /// </summary>
    IObservable<StatementPropertyChangedEventArgs> StatementPropertyChangedObservable { get; }

    /// <summary>
    /// Notifies that a position of a statement has changed.
    /// </summary>
    IObservable<StatementPositionChangedEventArgs> StatementPositionChangedObservable { get; }

    /// <summary>
    /// Notifies that a property of a statement scope has changed.
    /// </summary>
    IObservable<StatementScopePropertyChangedEventArgs> StatementScopePropertyChangedObservable { get; }

    /// <summary>
    /// Notifies that a routine is being removed.
    /// </summary>
    IObservable<RoutineRemovingEventArgs> RoutineRemovingObservable { get; }

    /// <summary>
    /// Notifies that a routine has been added.
    /// </summary>
    IObservable<RoutineAddedEventArgs> RoutineAddedObservable { get; }

    /// <summary>
    /// Notifies that a position has changed.
    /// </summary>
    IObservable<PositionChangedEventArgs> PositionChangedObservable { get; }
}

/// <summary>
/// Posible types for <see cref="PositionChangedEventArgs"/>.
/// </summary>
public enum PositionChangeType
{
    /// <summary>
    /// Added, Removed and PropertyChanged describe the position object itself.
    /// </summary>
    Added,
    Removed,
    PropertyChanged,
    /// <summary>
    /// Transformation changes are reported separately for the reference frame and the world frame,
    /// because a position can move in world coordinates while staying put relative to its
    /// reference.
    /// </summary>
    TransformationInReferenceChanged,
    TransformationInWorldChanged,
    /// <summary>
    /// The position object is no longer valid, and holders should drop it.
    /// </summary>
    Invalidated,
    Modified,
    ParentChanged = 6,
    SequenceChanged = 7,
    // The position's initial statement or one of its properties changed (011).
    InitialStatement = 8,
    Property = PropertyChanged,
    // Names 013 uses: the position's value (its transformation) and its coordinates (E1.. properties) changed.
    Value = TransformationInReferenceChanged,
    Coordinates = PropertyChanged,
    // 005's name for a change of the position's value (its frame relative to its reference).
    ValueChanged = TransformationInReferenceChanged,
}
