namespace BelneVel.Dtms.Common.Fdt
{
    /// <summary>
    /// The tool that last wrote an FDT project, and the notes kept with it.
    /// </summary>
    public interface IFdtProjectInfo
    {
        string LastUpdateTool { get; }

        string GetNotes();
    }
}
