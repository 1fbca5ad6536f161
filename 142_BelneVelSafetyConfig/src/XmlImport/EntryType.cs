namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Info is the first member, so default(EntryType) is Info.
    /// </summary>
    public enum EntryType
    {
        Info,
        ValidationError,
        Warning,
        Error,
        Hint,
        // An entry that stops the import (the scripting API, 026, logs it as an error).
        Fatal,
    }
}
