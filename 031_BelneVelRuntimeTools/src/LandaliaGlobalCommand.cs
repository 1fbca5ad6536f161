using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;

#pragma warning disable 1587

namespace BelneVel.RuntimeTools
{
	/// <summary>
	/// Command including a sub-command
	/// </summary>
	public class LandaliaGlobalCommand : CollectionCommand
	{
		//--------------------------------------------------------------
		/// <summary>
		/// Constructor initializing the command with the command key.
		/// </summary>
		/// <param name="originalName">Name of the command in the UI.</param>
		/// <param name="executeMethod">Method to be called when command is executed.</param>
		/// <param name="stateMethod">Method for retrieving the command state.</param>
		public LandaliaGlobalCommand(string originalName, 
		                         ExecuteCommandMethod executeMethod, CommandStateMethod stateMethod)
		{
			// Exactly one execute and at most one state delegate are set per instance. The
			// parameterless and with-params pairs never both hold values.
			if (executeMethod == null)
			{
				throw new ArgumentNullException("executeMethod");
			}

			if (stateMethod == null)
			{
				throw new ArgumentNullException("stateMethod");
			}

		    OriginalName = originalName;
			this.executeMethod = executeMethod;
			this.stateMethod = stateMethod;
		}

        /// <summary>
        /// Constructor initializing the command with the command key.
        /// </summary>
        /// <param name="originalName">Name of the command in the UI.</param>
        /// <param name="executeMethodWithParams">Method to be called when command is executed.</param>
        /// <param name="stateMethodWithParams">Method for retrieving the command state.</param>
        public LandaliaGlobalCommand(string originalName,
                                 ExecuteCommandMethodWithParams executeMethodWithParams, CommandStateMethodWithParams stateMethodWithParams)
        {
            if (executeMethodWithParams == null)
            {
                throw new ArgumentNullException("executeMethodWithParams");
            }

            if (stateMethodWithParams == null)
            {
                throw new ArgumentNullException("stateMethodWithParams");
            }

            OriginalName = originalName;
            this.executeMethodParams = executeMethodWithParams;
            this.stateMethodParams = stateMethodWithParams;
        }
        
        /// <summary>
        /// Constructor initializing the command with the command key.
		/// Command will be always enabled
        /// </summary>
        /// <param name="originalName">Name of the command in the UI.</param>
        /// <param name="executeMethod">Method to be called when command is executed.</param>
        public LandaliaGlobalCommand(string originalName, 
                                 ExecuteCommandMethod executeMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            OriginalName = originalName;
            this.executeMethod = executeMethod;
        }
        
        /// <summary>
        /// Constructor initializing the command with the command key.
		/// Command will be always enabled
        /// </summary>
        /// <param name="originalName">Name of the command in the UI.</param>
        /// <param name="executeMethodWithParams">Method to be called when command is executed.</param>
        public LandaliaGlobalCommand(string originalName,
                                 ExecuteCommandMethodWithParams executeMethodWithParams)
        {
            if (executeMethodWithParams == null)
            {
                throw new ArgumentNullException("executeMethodWithParams");
            }

            OriginalName = originalName;
            this.executeMethodParams = executeMethodWithParams;
        }
        
		//--------------------------------------------------------------
		/// <summary>
		/// Delegate for command execution.
		/// </summary>
		public delegate void ExecuteCommandMethod();

        /// <summary>
        /// Delegate for command execution.
        /// </summary>
        public delegate void ExecuteCommandMethodWithParams(object context, params object[] parameters);

		//--------------------------------------------------------------
		/// <summary>
		/// Delegate for retrieving the command status
		/// </summary>
		public delegate LandaliaCommandStates CommandStateMethod();

        /// <summary>
        /// Delegate for retrieving the command status.
        /// </summary>
        public delegate LandaliaCommandStates CommandStateMethodWithParams(object context, params object[] parameters);

		//--------------------------------------------------------------
		/// <see cref="Syritia.UIFramework.CollectionCommand.SubCommandInfos" />
	    public override IList SubCommandInfos
	    {
	        // Returns an empty list while the state reports Hidden, otherwise a single entry for
	        // this command itself. Both the state and the hidden test are re-evaluated on every
	        // read.
	        get
	        {
                List<CommandInfo> subCmds = new List<CommandInfo>();

	            if (stateMethod != null && (stateMethod() & LandaliaCommandStates.Hidden) == LandaliaCommandStates.Hidden)
	            {
                    return subCmds;
                }
	            
                // The with-params state delegate is called here with a null context and no
                // parameters, so it must tolerate that.
                if (stateMethodParams != null && (stateMethodParams(null) & LandaliaCommandStates.Hidden) == LandaliaCommandStates.Hidden)
                {
                    return subCmds;
                }                	            

                subCmds.Add(CommandInfo);
                return subCmds;
            }
	    }
        
        private CommandInfo CommandInfo
        {
            get
            {
                // The info is created once and reused, so OriginalName changes after the first
                // read are not reflected.
                return commandInfo = commandInfo ?? new CommandInfo
                {
                    OriginalName = OriginalName,
                    SystemName = OriginalName,
                    Command = this
                };
            }
        }
           
        //--------------------------------------------------------------
		/// <see cref="Syritia.Components.Command.GetCommandState" />
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
		    // The parameterless state delegate takes precedence. The base state is used only when
		    // neither state delegate was supplied.
		    return stateMethod != null ? GetCommandState(stateMethod()) : stateMethodParams != null ? GetCommandState(stateMethodParams(context, parameters)) : base.GetCommandState(context, parameters);
		}        

		//--------------------------------------------------------------
        /// <see cref="Syritia.UIFramework.CollectionCommand.OnExecute" />
		protected override void OnExecute(object context, params object[] parameters)
		{
		    // One of the two execute delegates is always non-null, because every constructor
		    // requires one.
		    if (executeMethod != null)
		        executeMethod.Invoke();
		    else
		        executeMethodParams.Invoke(context, parameters);
		}        

		//--------------------------------------------------------------
		/// <summary>
		/// Converts a <see cref="LandaliaCommandStates"/> to an corresponding <see cref="CommandStates"/>
		/// value.
		/// </summary>
		private static CommandStates GetCommandState(LandaliaCommandStates commandState)
		{
			// Flags are translated one by one. Hidden has no counterpart and maps to Nothing, so
			// hiding itself happens in SubCommandInfos, not through this state.
			CommandStates result = CommandStates.Nothing;
			if ((commandState & LandaliaCommandStates.Checked) == LandaliaCommandStates.Checked)
			{
				result |= CommandStates.Checked;
			}
			if ((commandState & LandaliaCommandStates.Enabled) == LandaliaCommandStates.Enabled)
			{
				result |= CommandStates.Enabled;
			}
			// The Nothing test only adds a flag when LandaliaCommandStates.Nothing is non-zero. If
			// it is zero, the test always passes and ORs in CommandStates.Nothing.
			if ((commandState & LandaliaCommandStates.Nothing) == LandaliaCommandStates.Nothing)
			{
				result |= CommandStates.Nothing;
			}
			if ((commandState & LandaliaCommandStates.Hidden) == LandaliaCommandStates.Hidden)
			{
				result |= CommandStates.Nothing;
			}
			return result;
		}

		//--------------------------------------------------------------
		/// <summary>
		/// Delegate to execution method.
		/// </summary>
	    private readonly ExecuteCommandMethod executeMethod;

        /// <summary>
        /// Delegate to execution method with params.
        /// </summary>
        private readonly ExecuteCommandMethodWithParams executeMethodParams;

		/// <summary>
		/// Delegate to state method.
		/// </summary>
	    private readonly CommandStateMethod stateMethod;

        /// <summary>
        /// Delegate to state method with params.
        /// </summary>
        private readonly CommandStateMethodWithParams stateMethodParams;
        
        /// <summary>
		/// Cached command info describing this command.
		/// </summary>
		private CommandInfo commandInfo;
	}
}
