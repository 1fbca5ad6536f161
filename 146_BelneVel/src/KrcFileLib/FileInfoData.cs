namespace BelneVel.KrcFileLib
{
    public enum CodeTypes
    {
        Unknown = 0,
        Source,
        Data,
        RawSource,
        RawData,
        Text
    }

    /// <summary>
    /// No member has the value 1.
    /// </summary>
    public enum EditModes
    {
        None = -1,
        FullEdit = 0,
        ProCor = 2,
        ReadOnly = 3,
        // Exclusive edit of the file, synchronous or asynchronous, as another version names it.
        ExclusivEditModeSync = 4,
        ExclusivEditModeAsync = 5,
    }

    /// <summary>
    /// Submit and Robot have the same values as in InterpreterTypes.
    /// </summary>
    public enum Interpreters
    {
        None = -1,
        Submit = 0,
        Robot = 1,
    }
}
