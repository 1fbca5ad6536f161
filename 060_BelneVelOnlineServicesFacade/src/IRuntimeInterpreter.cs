using System;
using BelneVel.Contracts.RuntimeManager;
using System.Collections.Generic;

namespace BelneVel.OnlineServicesFacade
{
   /// <summary>
   /// interface of handler for sniffing
   /// </summary>
   public interface IRuntimeInterpreter
   {
      /// <summary>
      /// Event for state changes
      /// </summary>
      event EventHandler<RuntimeInterpreterStateChangedEventArgs> StateChanged;

      /// <summary>
      /// Gets the state.
      /// </summary>
      /// <value>
      /// The state.
      /// </value>
      ProStates State { get; }

      /// <summary>
      /// Gets the mode.
      /// </summary>
      /// <value>
      /// The mode.
      /// </value>
      ProModes Mode { get; }

      /// <summary>
      /// Gets the selected program.
      /// </summary>
      /// <value>
      /// The selected program.
      /// </value>
      string SelectedProgram { get; }

      /// <summary>
      /// Sets the proram mode.
      /// </summary>
      /// <param name="mode">The mode.</param>
      void SetProgramMode(ProModes mode);

      /// <summary>
      /// Deselects this instance.
      /// </summary>
      void Deselect();

      /// <summary>
      /// Resets this instance.
      /// </summary>
      void Reset();

      /// <summary>
      /// Starts this instance.
      /// </summary>
      void Start();

      /// <summary>
      /// Stops this instance.
      /// </summary>
      void Stop();

      /// <summary>
      /// Selects the specified program.
      /// </summary>
      /// <param name="path">The path.</param>
      void Select(string path);

      /// <summary>
      /// Gets the linked files.
      /// </summary>
      /// <returns>List of paths to linked files</returns>
      IList<string> GetLinkedFiles();
   }
}
