namespace BelneVel.KRCModel.Commands
{
    /// <summary>
    /// Interface for KRC commands
    /// </summary>
    public interface ICommands
    {
        /// <summary>
        /// Event that is raised when the command is finished execution
        /// </summary>
        event CommandCalledEventHandler CommandCalled;

        /// <summary>
        /// Event that is raised before the command is called
        /// </summary>
        event CommandCallingEventHandler CommandCalling;

        /// <summary>
        /// Changing and Changed events share one handler type and event args, so handlers can be
        /// attached to either.
        /// </summary>
        event MenuKeyBarChangedEventHandler MenuKeyBarChanged;

        event MenuKeyBarChangedEventHandler MenuKeyBarChanging;

        /// <summary>
        /// Same pairing as the menu key bar events, here for the soft key bar.
        /// </summary>
        event SoftKeyBarChangedEventHandler SoftKeyBarChanged;

        event SoftKeyBarChangedEventHandler SoftKeyBarChanging;

        /// <summary>
        /// Typed as object, so callers must cast it to the concrete key bar type they expect.
        /// </summary>
        object UserKeyBar { get; }

        /// <summary>
        /// Registers a command at the krc model command interface
        /// </summary>
        /// <param name="moduleName">Module name.</param>
        /// <param name="cmd">Command.</param>
        void AddCommand(string moduleName, CommandItem cmd);
        /// <summary>
        /// Registers a whole map of commands under one module name, where AddCommand registers a
        /// single command.
        /// </summary>
        void AddCommandMap(string moduleName, CommandMap cmdMap);
        /// <summary>
        /// Request to check states of the assigned module 
        /// </summary>        
        /// <param name="sender">sender</param>
        /// <param name="ea">event values</param>
        void CheckModulProc(object sender, CheckModulProcEventArgs ea);

        /// <summary>
        /// Closes any pop-up menus that are currently open.
        /// </summary>
        void ClosePopUpMenus();

        /// <summary>
        /// Sets the enable state of a agent button to on or off
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ea">event values</param>
        void EnableButton(object sender, EnableButtonEventArgs ea);

        /// <summary>
        /// Request to set GUI according to current states
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ea">event values</param>
        void EnableModulProc(object sender, EnableModulProcEventArgs ea);

        /// <summary>
        /// Request to set GUI according to current states for all menu modules
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ea">event values</param>
        void EnableModulProcAll(object sender, EnableModulProcEventArgs ea);

        /// <summary>
        /// Invokes a command
        /// </summary>
        /// <param name="command">command.</param>
        void Invoke(CommandIdentifyer command);

        /// <summary>
        /// Sets a key to a new label
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ea">event values</param>
        void SetMenuBar(object sender, MenuBarEventArgs ea);

        /// <summary>
        /// Sets a key to a new label
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ea">event values</param>
        void SetParamKeyBar(object sender, ParamKeyBarEventArgs ea);

        /// <summary>
        /// Sets a key to a new label
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ea">event values</param>
        void SetSoftKeyBar(object sender, SoftKeyBarEventArgs ea);
    }
}
