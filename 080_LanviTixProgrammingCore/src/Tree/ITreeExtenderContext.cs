namespace LanviTix.ProgrammingCore.Tree
{
    using Programs;
    using TelveVo.Create3D;

    /// <summary>
    ///     Represent a Tree extender context.
    /// </summary>
    public interface ITreeExtenderContext
    {
        /// <summary>
        ///     Gets the selected program.
        /// </summary>
        /// <value>
        ///     The selected program.
        /// </value>
        IManagedProgram SelectedProgram { get; }
    }
}
