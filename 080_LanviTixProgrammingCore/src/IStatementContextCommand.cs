namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Represents a command that adds a statement into a <see cref="IProgrammingContext"/>.
    /// </summary>
    public interface IStatementContextCommand : IStatementCommand
    {
        /// <summary>
        /// Creates a statement command that works together with a <see cref="IProgrammingContext"/>.
        /// </summary>
        /// <param name="context">The programming context, which describes the most inner location of a program where
        /// statements could be added in the scope of the statement.</param>
        IStatementContextCommand CreateForContext(IProgrammingContext context);
    }
}
