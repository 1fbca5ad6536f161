using System;
using System.ComponentModel;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines an environment that can provide a <see cref="ISelectionInfo"/>.
    /// </summary>
    public interface IProgrammingContext : INotifyPropertyChanged
    {
        /// <summary>Occurs when data in the context changed.</summary>
        event EventHandler Changed;

        /// <summary>Occurs when <see cref="ActiveComponent"/> changed its value.</summary>
        event EventHandler ActiveComponentChanged;

        /// <summary>Occurs when <see cref="ActiveExecutor"/> changed its value.</summary>
        event EventHandler ActiveExecutorChanged;

        /// <summary>Occurs when <see cref="ActiveKrlExecutor"/> changed its value.</summary>
        event EventHandler ActiveKrlExecutorChanged;

        /// <summary>Occurs when <see cref="ActiveConfiguration"/> changed its value.</summary>
        event EventHandler ActiveConfigurationChanged;

        /// <summary>Occurs when <see cref="ActiveSettings"/> changed its value.</summary>
        event EventHandler ActiveSettingsChanged;

        /// <summary>Occurs when (IProgrammingContext)<see cref="ActiveProgramManager"/> changed its value.</summary>
        event EventHandler ActiveProgramManagerChanged;

        /// <summary>Occurs when <see cref="IsActiveProgramManagerReady"/> changed its value.</summary>
        event EventHandler IsActiveProgramManagerReadyChanged;

        /// <summary>Occurs when (IProgrammingContext)<see cref="ActiveOnlineConnection"/> changed its value.</summary>
        event EventHandler ActiveOnlineConnectionChanged;

        /// <summary>Occurs when <see cref="ActiveProgram"/> changed its value.</summary>
        event EventHandler ActiveProgramChanged;

        /// <summary>Occurs when <see cref="ActiveComponent"/>.PropertyChanges.</summary>
        /// <remarks>
        /// This event occurs also when the current active programmer changed does not match the preconditions,
        /// i.e. there is no active component.
        /// </remarks>
        event EventHandler<PropertyChangedEventArgs> ActiveProgramPropertyChanged;

        /// <summary>Occurs when <see cref="ActiveExecutionMode"/>.PropertyChanges.</summary>
        event EventHandler ActiveExecutionModeChanged;

        /// <summary>Occurs when <see cref="OnlineConnectionMode"/>.PropertyChanges.</summary>
        event EventHandler OnlineConnectionModeChanged;

        /// <summary>Occurs when <see cref="IsKrlViewActive"/>.PropertyChanges.</summary>
        event EventHandler IsKrlViewActiveChanged;

        /// <summary>Occurs when <see cref="IsDataViewActive"/>.PropertyChanges.</summary>
        event EventHandler IsDataViewActiveChanged;

        /// <summary>Occurs when <see cref="ProgramSynchronizationStateChanged"/>.PropertyChanges.</summary>
        event EventHandler<ManagedProgramSynchronizationStateChangedEventArgs> ProgramSynchronizationStateChanged;

        /// <summary>Occurs when <see cref="ActiveConfigurationPropertyChanged"/>.PropertyChanges.</summary>
        event EventHandler<PropertyChangedEventArgs> ActiveConfigurationPropertyChanged;

        /// <summary>Occurs when <see cref="ActiveSettingsPropertyChanged"/>.PropertyChanges.</summary>
        event EventHandler<PropertyChangedEventArgs> ActiveSettingsPropertyChanged;

        /// <summary>
        /// Gets the optional currently active component, the value can be <see langword="null"/>.
        /// </summary>
        ISimComponent ActiveComponent { get; }

        /// <summary>
        /// Gets the optional currently active executor which simulates behavior of <see cref="ActiveComponent"/>,
        /// the value can be <see langword="null"/>.
        /// <note type="info">When this property is <c>null</c> then <see cref="ActiveKrlExecutor"/> will also be <c>null</c>.</note>
        /// </summary>
        IExecutor ActiveExecutor { get; }

        /// <summary>
        /// Gets the executor that controls the simulation of KRL code execution in <see cref="ActiveComponent"/>.
        /// </summary>
        IKrlRobotExecutor ActiveKrlExecutor { get; }

        /// <summary>
        /// Gets the optional active Simulation related configuration of <see cref="ActiveComponent"/>,
        /// the value can be <see langword="null"/>.
        /// </summary>
        ISimulationConfiguration ActiveConfiguration { get; }

        /// <summary>
        /// Gets the optional active <see cref="IKrlRobotExecutor"/> settings for <see cref="ActiveComponent"/>
        /// , the value can be <see langword="null"/>.
        /// <note type="info">When this property is <c>null</c> then <see cref="ActiveConfiguration"/> will also be <c>null</c>.</note>
        /// </summary>
        IKrlRobotExecutorSettings ActiveSettings { get; }

        /// <summary>
        /// Gets the optional active programming manager for <see cref="ActiveComponent"/> or a port
        /// of <see cref="ActiveComponent"/>. The value can be <see langword="null"/> if the active component has
        /// no support for robot programming.
        /// </summary>
        /// <remarks>
        /// In contrast to <see cref="LanviTix.ProgrammingCore.Programs.IProgramManager.ActiveProgram"/>, the value of this property defines whether or not a program is seen
        /// within the Robot Programming Language editor, i.e. switching robot consoles will update
        /// the selected program seen in the editor.
        /// </remarks>
        IProgramManager ActiveProgramManager { get; }

        /// <summary>
        /// Gets a value indicating whether or not <see cref="ActiveProgramManager"/> has any program to edit.
        /// </summary>
        bool IsActiveProgramManagerReady { get; }

        /// <summary>
        /// Gets the connection of <see cref="ActiveComponent"/> with a controller. The value can be <see langword="null"/>
        /// if <see cref="ActiveComponent"/> has no controller assigned which can handle
        /// </summary>
        IOnlineConnectionHandler ActiveOnlineConnection { get; }

        /// <summary>
        /// Gets the program that is currently under edit.
        /// </summary>
        IManagedProgram ActiveProgram { get; }

        /// <summary>
        /// Gets or sets the mode how a motion will be executed within <see cref="ActiveComponent"/>.
        /// </summary>
        MotionExecutionType ActiveExecutionMode { get; }

        /// <summary>
        /// Gets or sets the mode how a motion will be executed within <see cref="ActiveComponent"/>.
        /// </summary>
        OnlineConnectionMode OnlineConnectionMode { get; }

        /// <summary>
        /// Gets a value indicating whether or not the PPE user interface is showing the KRL code.
        /// </summary>
        bool IsKrlViewActive { get; }

        /// <summary>
        /// Gets a value indicating whether or not the PPE user interface is showing the PPE objects.
        /// </summary>
        bool IsDataViewActive { get; }

        /// <summary>
        /// Gets the service to control interaction for teaching motion statements.
        /// </summary>
        IStatementTeachContext StatementTeachContext { get; }

        /// <summary>
        /// Gets the service to control interaction for teaching KRL files.
        /// </summary>
        IKrlTeachContext KrlTeachContext { get; }
    }
}
