namespace BelneVel.Contracts.RuntimeManager
{
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// The Callback interface that is called by the <see cref="IRuntimeManagerService"/>.
    /// </summary>
    public interface IRuntimeManagerServiceCallback
    {
        /// <summary>
        /// Is called when the instruction pointer of any registered interpreter changes.
        /// All registered interpreters are marked by <see cref="IRuntimeManagerService.SubscribeForChanges"/>
        /// </summary>
        /// <param name="programInformation">Contains the information about the program and the line of the registered interpreters.</param>
        [OperationContract]
        void OnInstructionPointerEvent(ProgramInformation programInformation);

        /// <summary>
        /// Is called when the current position information changes.
        /// </summary>
        /// <param name="positionInformation">The position information containg the join coordinates, world coordinates and tool and base numbers of the axis of the robot.</param>
        /// <remarks><see cref="IRuntimeManagerService.SubscribeForPositionChanges"/></remarks>
        [OperationContract]
        void OnPositionChanged(PositionInformation positionInformation);

        /// <summary>
        /// Is called when a program in one of the registered interpreters changes.
        /// </summary>
        /// <param name="path">Contains the path to the program which changed.</param>
        /// <remarks><see cref="IRuntimeManagerService.SubscribeForProgramChanges"/></remarks>
        [OperationContract]
        void OnProgramChanged(string path);
    }

    /// <summary>
    /// Defines the service contract to select, run and control robot programs
    /// on a LANDALIA robot controller.
    /// exception: All operations can throw exceptions if errors internally occurred.
    /// In such a cases, the faulted context contains a <see cref="BelneVel.CoreUtil.ExceptionHandling.MessageInfo"/> object with a unique message code,
    /// the source that caused the problem (if available) and the exception that caused the problem (if available).
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts", CallbackContract = typeof(IRuntimeManagerServiceCallback), SessionMode = SessionMode.Required)]
    public interface IRuntimeManagerService : Security.IRolesService
    {
        /// <summary>
        /// Aborts all currently running programs, waits until the interpreter has stopped
        /// and starts the interpreter afterwards.
        /// </summary>
        /// <param name="interpreterType">Specifies the interpreter which should be cancelled, might be <see cref="InterpreterType.None"/> to cancel all running programs.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void CancelInterpreter(InterpreterType interpreterType);

        /// <summary>
        /// This method checks whether the operation is connected to the robot controller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void CheckDebuggingAllowed();

        /// <summary>
        /// Retrieves all necessary information about the current executed program(s) for
        /// the requested interpreter.
        /// </summary>
        /// <param name="interpreter">Specifies the interpreters for which information should be returned.</param>
        /// <returns>A list of program information in the same order of the requested interpreters.</returns>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        IList<ProgramInformation> GetInformation(IList<InterpreterType> interpreter);

        /// <summary>
        /// Gets the linked program <see cref="BelneVel.Contracts.ResourceAccess.IResourceAccessService.GetLinked"/> names for the
        /// actual program. These linked program names can be used to request resources of the linked programs.
        /// </summary>
        /// <param name="interpreterType">Interpreter for which the Link List should be got.</param>
        /// <returns>Returns the linked program names in the order defined by the KRL programs.</returns>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        IList<string> GetLinkList(InterpreterType interpreterType);

        /// <summary>
        /// Gets all pending errors for a module.
        /// </summary>
        /// <param name="module">Name of the module for which errors are requested.</param>
        /// <returns>All pending errors for the module or null if the module does not exist.</returns>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        IList<ErrorInformation> GetErrors(string module);

        /// <summary>
        /// This method returns the modules with errors in the robot controller.
        /// A module with errors is a module with the caused error in the error history.<br />
        /// If secondary errors are made for each of these robot errors, the secondary errors are also returned.<br />
        /// In this method, the secondary errors are considered as faults which caused the error.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        IList<string> GetModulesWithErrors();

        /// <summary>
        /// Gets the current position of the robot in world coordinates and axis coordinates.
        /// </summary>
        /// <returns>Gets the world coordinates, axis coordinates and the number of the used tool and base.</returns>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        PositionInformation GetPositionInformation();

        /// <summary>
        /// Determines whether the connected robot controller is an office version or not.
        /// </summary>
        /// <returns>'true' if controller is an office version otherwise 'false'.</returns>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        bool IsOffice();

        /// <summary>
        /// Checks if the robot controller is alive.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        bool Ping();

        /// <summary>
        /// Aborts all currently running programs and resets the corresponding interpreter.
        /// </summary>
        /// <param name="interpreterType">Specifies the interpreter which should be reset, might be <see cref="InterpreterType.None"/> to reset all interpreter.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void ResetInterpreter(InterpreterType interpreterType);

        /// <summary>
        /// Resets the runtime, selects the passed program and starts the program execution afterwards.
        /// </summary>
        /// <param name="module">The path of the KRL module (submit interpreter).</param>
        /// <param name="parameter">The call of the module with the parameters (e.g. 'MyProgram(12)').</param>
        /// <param name="forceRun">If another program is running, this program will be forced to execute.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void Run(string module, string parameter, bool forceRun);

        /// <summary>
        /// Resets the runtime environment and selects the program.
        /// </summary>
        /// <param name="module">The path of the KRL module (submit interpreter).</param>
        /// <param name="parameter">The call of the KRL program with the parameters (e.g. 'MyProgram(12)').</param>
        /// <param name="forceSelect">If another program is running and <paramref name="forceSelect"/> is <c>true</c> the running program is selected instead.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void Select(string module, string parameter, bool forceSelect);

        /// <summary>
        /// Sets the line of the current program where the instruction pointer gets stored.
        /// </summary>
        /// <param name="type">Specifies the interpreter for which the line should be set.</param>
        /// <param name="lineNumber">Specifies the line in the current program where the instruction pointer will be set.</param>
        /// <remarks>
        /// <list type="bullet">
        /// <item>If the instruction pointer position is not valid, it will be moved to the next valid position (the valid position will be behind the invalid one).</item>
        /// <item>If there occurs no valid position anymore (from current position to end of program) and there are more lines to execute (superior method) in the InterpreterStack,
        /// than next call of InterpreterService.MovingStep|InterpreterService.Step will stop at the first valid position in the next superior method.<br />
        /// If this case applies, we support this case in the following way:
        /// <list type="number">
        /// <item>Reset instruction pointer to the end of the actual program.</item>
        /// <item>Do a Step (so now the InterpreterStack is in SubexitState).</item>
        /// <item>Move instruction pointer to previous entry (so the InterpreterStack is in 'going up the stack' state).</item>
        /// <item>Do a MovingStep (so first valid position in previous programs going up is reached).</item>
        /// </list>
        /// </item>
        /// </list>
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void SetLine(InterpreterType type, int lineNumber);

        /// <summary>
        /// Sets the program mode.
        /// </summary>
        /// <param name="type">Specifies the interpreter for which the program mode should be set.</param>
        /// <param name="programMode">The program mode which should be set.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void SetProgramMode(InterpreterType type, ProModes programMode);

        /// <summary>
        /// Searches for a SPoC in the robot controller.
        /// </summary>
        /// <param name="user">Searches for the server pilot with this user name.</param>
        /// <param name="machine">Searches for the server pilot with this machine name.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void StartDebugging(string user, string machine);

        /// <summary>
        /// Starts the interpreter.
        /// </summary>
        /// <param name="interpreterType">Specifies the interpreter which should be started.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void StartInterpreter(InterpreterType interpreterType);

        /// <summary>
        /// Stops the currently running interpreter.
        /// </summary>
        /// <param name="interpreterType">Specifies the interpreter which should be stopped.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void StopInterpreter(InterpreterType interpreterType);

        /// <summary>
        /// Subscribes for changes of interpreters and for instruction pointer.
        /// This method makes it possible to get the current program name and instruction pointer line in the <see cref="IRuntimeManagerServiceCallback.OnInstructionPointerEvent"/>
        /// callback.<br />
        /// Wildcards in interpreters are not supported.
        /// </summary>
        /// <param name="interpreters">The interpreters which should be monitored in the Service.<br />
        /// Currently SubmitInterpreter and all ExtInterpreters are supported.</param>
        /// <param name="includeProgramPointerUpdates">If true, the interpreter listens to the program pointer as well.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void SubscribeForChanges(IList<InterpreterType> interpreters, bool includeProgramPointerUpdates);

        /// <summary>
        /// Adds the position changed event to the list of watched events.
        /// This means that the <see cref="IRuntimeManagerServiceCallback.OnPositionChanged"/> callback
        /// will be called every time that position changed event is called.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void SubscribeForPositionChanges();

        /// <summary>
        /// Adds the program changed event to the list of watched events.
        /// This means that the <see cref="IRuntimeManagerServiceCallback.OnProgramChanged"/> callback 
        /// will be called every time that program changed event is called.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void SubscribeForProgramChanges();

        /// <summary>
        /// Unsubscribes for changes of interpreters.
        /// </summary>
        /// <param name="interpreters">The interpreters for which the subscribtion for changes,
        /// made by <see cref="SubscribeForChanges"/> should be removed.</param>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void UnsubscribeForChanges(IList<InterpreterType> interpreters);

        /// <summary>
        /// Removes the position changed event from the list of watched events.
        /// This means that the <see cref="IRuntimeManagerServiceCallback.OnPositionChanged"/> callback
        /// will not be called any more after the position changed event was raised.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void UnsubscribeForPositionChanges();

        /// <summary>
        /// Removes the program changed event from the list of watched events.
        /// This means that the <see cref="IRuntimeManagerServiceCallback.OnProgramChanged"/> callback
        /// will not be called any more after the program changed event was raised.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CoreUtil.ExceptionHandling.MessageInfo))]
        void UnsubscribeForProgramChanges();
    }

    /// <summary>
    /// Is used to select the right interpreter to execute.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts")]
    public enum InterpreterType
    {
        /// <summary>
        /// The Interpreter type of the submit interpreter.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Submit = 0,

        /// <summary>
        /// The Interpreter type of the robot interpreter.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Robot = 1,

        /// <summary>
        /// The Interpreter type of the expression interpreter.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Expression = 2,

        /// <summary>
        /// The Interpreter type of the external interpreter 1.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SubExt1 = 3,

        /// <summary>
        /// The Interpreter type of the external interpreter 2.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SubExt2 = 4,

        /// <summary>
        /// The Interpreter type of the external interpreter 3.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SubExt3 = 5,

        /// <summary>
        /// The Interpreter type of the external interpreter 4.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SubExt4 = 6,

        /// <summary>
        /// The Interpreter type of the external interpreter 5.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SubExt5 = 7,

        /// <summary>
        /// The Interpreter type of the external interpreter 6.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SubExt6 = 8,

        /// <summary>
        /// The Interpreter type of the external interpreter 7.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SubExt7 = 9,

        /// <summary>
        /// The Interpreter type of no interpreter.
        /// </summary>
        /// <remarks>This value is only internally used.</remarks>
        [System.Runtime.Serialization.EnumMember]
        None = -1,

        [System.Runtime.Serialization.EnumMember]
        All = -2,

        /// <summary>
        /// Names of the other version (198): the robot interpreter, and the runtime's macro, TCP/base and
        /// master interpreters.
        /// </summary>
        RoboterInterpreter = Robot,

        [System.Runtime.Serialization.EnumMember]
        KrlMacroInterpreter = 10,

        [System.Runtime.Serialization.EnumMember]
        TcpLeftHanded = 11,

        [System.Runtime.Serialization.EnumMember]
        TcpRightHanded = 12,

        [System.Runtime.Serialization.EnumMember]
        BaseLeftHanded = 13,

        [System.Runtime.Serialization.EnumMember]
        BaseRightHanded = 14,

        [System.Runtime.Serialization.EnumMember]
        MasterInterpreter = 15,

        [System.Runtime.Serialization.EnumMember]
        TestInterpreter = 16
    }

    /// <summary>
    /// Contains information about the state of the program and the number of valid
    /// positions until the next stop or to the end.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts")]
    public enum PathStates
    {
        /// <summary>
        /// Zero is what an unset data member of this type deserializes to, so a path state that was
        /// never filled in reads as None instead of as one of the meaningful states.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None = 0,

        /// <summary>
        /// The numeric value is part of the data contract shared with clients; renumbering makes a
        /// peer built against these values read NotReached as another state.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NotReached = 1,

        /// <summary>
        /// Reached must keep value 2 for the same reason; a new state should be appended with a new
        /// number instead of being inserted between the existing ones.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Reached = 2,

        /// <summary>
        /// The other name of <see cref="Reached"/>: the robot stands on the point of the motion.
        /// </summary>
        HALT = Reached
    }

    /// <summary>
    /// Contains all possible program modes a LANDALIA program on a LANDALIA controller can have.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts")]
    public enum ProModes
    {
        /// <summary>
        /// The status of the program mode is not known, e.g. a robot program is selected.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown = 0,
        
        /// <summary>
        /// The robot move is only performed until the next kind of stop.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MStep = 1,

        /// <summary>
        /// Every program instruction is executed one by one.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        IStep = 2,

        /// <summary>
        /// Continuously run the selected program.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Go = 3,

        /// <summary>
        /// The execution is reverses and goes back to the last kind of step.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BStep = 4,

        /// <summary>
        /// Names of the other version (198): Continuous is Go, Step the motion step, Advance the
        /// statement step, Backward the backward step; Next has a value of its own.
        /// </summary>
        Continuous = Go,
        Step = MStep,
        Advance = IStep,
        Backward = BStep,

        [System.Runtime.Serialization.EnumMember]
        Next = 5
    }

    /// <summary>
    /// Contains all states a LANDALIA program on a LANDALIA controller can have.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "BelneVel.Contracts")]
    public enum ProStates
    {
        /// <summary>
        /// The state is not known, e.g. the program mode of a robot program is accessed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// The program is selected but not started yet.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Free = 1,

        /// <summary>
        /// The program is stopped because a critical error occurred.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Stop = 2,

        /// <summary>
        /// The start backwards button is pressed and the program will run backwards after releasing the start button.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Reset = 3,

        /// <summary>
        /// The program is running or stopped because the start or enable button is released.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Active = 4,

        /// <summary>
        /// The last statement of the program is processed the program is located in a HALT statement.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        End = 5,

        Inactive = Free,

        /// <summary>
        /// The other name of <see cref="Free"/>: no program is active.
        /// </summary>
        NotAct = Free,

        /// <summary>
        /// The other name of <see cref="Active"/>: the program runs.
        /// </summary>
        Running = Active,

        /// <summary>
        /// Names of the other version (198): Deselected is free, Waiting selected (reset), Halting
        /// stopped, Stopped at the end; Stopping has a value of its own.
        /// </summary>
        Deselected = Free,
        Waiting = Reset,
        Halting = Stop,
        Stopped = End,

        [System.Runtime.Serialization.EnumMember]
        Stopping = 6
    }
}
