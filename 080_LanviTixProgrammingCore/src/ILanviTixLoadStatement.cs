namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Statement that can be used to defer some operations in the beginning of the testing phase
    /// until the station has been fully setup, i.e. after LoadingComponents.
    /// </summary>
    public interface ILanviTixLoadStatement : ILanviTixStatement
    {
        /// <summary>
        /// To be called by LoadingExecutor after all components have been loaded.
        /// </summary>
        void LoadingCompleted();
    }
}
