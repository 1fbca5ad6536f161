using System;
using System.Collections.Generic;
using BelneVel.Contracts.RuntimeManager;

namespace BelneVel.OnlineServicesFacade
{
   /// <summary>
   /// interface for getting informations about active projects for runtime-diagnostic reasons
   /// </summary>
   public interface IRuntimeManagerFacade : IDisposable
   {
      /// <summary>
      /// Occurs when connection error occurred.
      /// </summary>
      event EventHandler<ConnectionErrorEventArgs> ConnectionErrorOccurred;

      /// <summary>
      /// Occurs when contant of received right side position string changes.
      /// </summary>
      event EventHandler<PositionChangedEventArgs> PositionChanged;

      /// <summary>
      /// Occurs when one of the active programs changed.
      /// </summary>
      event EventHandler<ProgramChangedEventArgs> ProgramChanged;

      /// <summary>
      /// Attaches the specified interpreter.
      /// </summary>
      /// <param name="interpreter">The interpreter.</param>
      /// <param name="includeProgramPointerUpdates">Whether to include program pointer updates or not.</param>
      void Attach(InterpreterType interpreter, bool includeProgramPointerUpdates);

      /// <summary>
      /// Attaches the specified interpreters.
      /// </summary>
      /// <param name="interpreters">The interpreters to attach.</param>
      /// <param name="includeProgramPointerUpdates">Whether to include program pointer updates or not.</param>
      void Attach(IList<InterpreterType> interpreters, bool includeProgramPointerUpdates);

      /// <summary>
      /// Checks if debugging is allowed on the target
      /// </summary>
      void CheckDebuggingAllowed();

      /// <summary>
      /// Detaches the specified interpreter.
      /// </summary>
      /// <param name="interpreter">The interpreter.</param>
      void Detach(InterpreterType interpreter);

      /// <summary>
      /// Detaches the specified interpreters.
      /// </summary>
      /// <param name="interpreters">The interpreters to detaches.</param>
      void Detach(IList<InterpreterType> interpreters);

      /// <summary>
      /// Gets all interpreters.
      /// </summary>
      /// <returns>Container of all interpreters with status and error information.</returns>
      IList<RuntimeInterpreter> GetAllInterpreters();

      /// <summary>
      /// Gets the specified interpreter.
      /// </summary>
      /// <param name="interpreterType">Type of the interpreter.</param>
      /// <returns>Status and error information about the interpreter.</returns>
      RuntimeInterpreter GetInterpreter(InterpreterType interpreterType);

      /// <summary>
      /// Gets the linked files of the specified interpreter.
      /// </summary>
      /// <param name="interpreterType">Type of the interpreter.</param>
      /// <returns>List of paths to linked files</returns>
      IList<string> GetLinkList(InterpreterType interpreterType);

      /// <summary>
      /// Gets the errors.
      /// </summary>
      /// <param name="module">The module.</param>
      /// <returns>The list of the errors</returns>
      IList<ErrorInformation> GetErrors(string module);

      /// <summary>
      /// Gets the modules with errors.
      /// </summary>
      IList<string> GetModulesWithErrors();

      /// <summary>
      /// Gets the position.
      /// </summary>
      /// <returns>object with XYZ..., A1-A6 information</returns>
      PositionInformation GetPosition();

      /// <summary>
      /// Determines whether this instance is endpoint reachable.
      /// </summary>
      /// <returns>
      /// <c>true</c> if this instance is endpoint reachable; otherwise, <c>false</c>.
      /// </returns>
      bool IsEndpointReachable();

      /// <summary>
      /// Determines whether this instance is endpoint reachable.
      /// </summary>
      /// <param name="timeout">The timeout.</param>
      /// <returns>
      /// <c>true</c> if this instance is endpoint reachable; otherwise, <c>false</c>.
      /// </returns>
      bool IsEndpointReachable(TimeSpan timeout);

      /// <summary>
      /// Determines whether this instance is office.
      /// </summary>
      /// <returns>
      /// <c>true</c> if this instance is office; otherwise, <c>false</c>.
      /// </returns>
      bool IsOffice();

      /// <summary>
      /// Sends ping to runtime manager.
      /// </summary>
      /// <exception cref="OnlineServiceFaultException">On error</exception>
      void Ping();

      /// <summary>
      /// Runs the specified module .
      /// </summary>
      /// <param name="module">The module.</param>
      /// <param name="parameter">The parameter.</param>
      /// <param name="forceRun">If false, the interpreter decides if "run" is allowed</param>
      void Run(string module, string parameter, bool forceRun);

      /// <summary>
      /// Selects the specified module.
      /// </summary>
      /// <param name="module">The module.</param>
      /// <param name="parameter">The parameter.</param>
      /// <param name="forceSelect">If false, the interpreter decides if "select" is allowed</param>
      void Select(string module, string parameter, bool forceSelect);
   }
}
