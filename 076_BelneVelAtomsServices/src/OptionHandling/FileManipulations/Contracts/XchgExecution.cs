namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts
{
    /// <summary>
    /// The execution file type of xchg.
    /// </summary>
    public enum XchgExecution
    {
        /// <summary>
        /// The file type is determined automatically.
        /// </summary>
        Automatic = 0,

        /// <summary>
        /// Text file execution.
        /// </summary>
        Text = 1,

        /// <summary>
        /// INI file execution.
        /// </summary>
        Ini = 2,

        /// <summary>
        /// Names of the modes used by the executors: a plain text run, an INI run, and a run of change value actions only.
        /// </summary>
        Normal = Text,
        NonExecution = Text,
        XchgFileCmdLnXml = Text,
        Execution = Ini,
        XchgFileCmdLnIni = Ini,
        ChangeValueExecution = Automatic
    }
}
